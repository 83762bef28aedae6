// Stands in for SQL Anywhere's SADataReader. SQL Anywhere keeps several readers open on one
// connection (014 leaves its readers open and runs the next query); a PostgreSQL connection runs
// one statement at a time, so the reader takes in every row of the Npgsql result when the command
// runs and then reads them from memory. Like SQL Anywhere's, GetInt32 and GetString convert the
// column's value (connection_property() answers strings; 052 reads an int column as a string).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Npgsql;

namespace Sap.Data.SQLAnywhere
{
    /// <summary>
    /// The constructor disposes the Npgsql reader before it returns, so nothing on the server stays
    /// tied to this reader; current picks one of the buffered results, starting at the first, and
    /// row is the position in it, -1 before the first Read and held at the row count once the rows
    /// run out.
    /// </summary>
    public sealed class SADataReader : DbDataReader
    {
        private sealed class Result
        {
            public string[] Names;
            public Type[] Types;
            public string[] TypeNames;
            public readonly List<object[]> Rows = new List<object[]>();
        }

        private readonly List<Result> results = new List<Result>();
        private readonly int recordsAffected;
        private int current;
        private int row = -1;
        private bool closed;

        internal SADataReader(NpgsqlDataReader reader)
        {
            using (reader)
            {
                do
                {
                    int count = reader.FieldCount;
                    var result = new Result { Names = new string[count], Types = new Type[count], TypeNames = new string[count] };
                    for (int i = 0; i < count; i++)
                    {
                        result.Names[i] = reader.GetName(i);
                        result.Types[i] = reader.GetFieldType(i);
                        result.TypeNames[i] = reader.GetDataTypeName(i);
                    }
                    while (reader.Read())
                    {
                        var values = new object[count];
                        reader.GetValues(values);
                        result.Rows.Add(values);
                    }
                    results.Add(result);
                }
                while (reader.NextResult());
                recordsAffected = reader.RecordsAffected;
            }
        }

        private Result Current { get { return results[current]; } }

        public override bool Read()
        {
            if (closed)
            {
                throw new InvalidOperationException("The reader is closed.");
            }
            row = Math.Min(row + 1, Current.Rows.Count);
            return row < Current.Rows.Count;
        }

        public override bool NextResult()
        {
            if (closed || current + 1 >= results.Count)
            {
                return false;
            }
            current++;
            row = -1;
            return true;
        }

        public override object GetValue(int ordinal)
        {
            if (row < 0 || row >= Current.Rows.Count)
            {
                throw new InvalidOperationException("No current row.");
            }
            return Current.Rows[row][ordinal];
        }

        public override int GetInt32(int ordinal)
        {
            return Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override int GetOrdinal(string name)
        {
            int i = Array.IndexOf(Current.Names, name);
            if (i == -1)
            {
                i = Array.FindIndex(Current.Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            }
            if (i == -1)
            {
                throw new IndexOutOfRangeException(name);
            }
            return i;
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            Array.Copy(Current.Rows[row], values, count);
            return count;
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            var data = (byte[])GetValue(ordinal);
            if (buffer == null)
            {
                return data.Length;
            }
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            var data = GetString(ordinal);
            if (buffer == null)
            {
                return data.Length;
            }
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            data.CopyTo((int)dataOffset, buffer, bufferOffset, count);
            return count;
        }

        /// <summary>
        /// Only name, ordinal, type and size go into this schema table, with size -1 for every
        /// column; the library's schema table also carries columns such as AllowDBNull and IsKey.
        /// </summary>
        public override DataTable GetSchemaTable()
        {
            var table = new DataTable("SchemaTable");
            table.Columns.Add("ColumnName", typeof(string));
            table.Columns.Add("ColumnOrdinal", typeof(int));
            table.Columns.Add("DataType", typeof(Type));
            table.Columns.Add("ColumnSize", typeof(int));   // DataTable.Load reads it for string columns; -1: no limit
            for (int i = 0; i < FieldCount; i++)
            {
                table.Rows.Add(Current.Names[i], i, Current.Types[i], -1);
            }
            return table;
        }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return 0; } }
        public override int FieldCount { get { return Current.Names.Length; } }
        public override bool HasRows { get { return Current.Rows.Count > 0; } }
        public override bool IsClosed { get { return closed; } }
        public override int RecordsAffected { get { return recordsAffected; } }
        public override bool GetBoolean(int ordinal) { return (bool)GetValue(ordinal); }
        public override byte GetByte(int ordinal) { return (byte)GetValue(ordinal); }
        public override char GetChar(int ordinal) { return (char)GetValue(ordinal); }
        public override string GetDataTypeName(int ordinal) { return Current.TypeNames[ordinal]; }
        public override DateTime GetDateTime(int ordinal) { return (DateTime)GetValue(ordinal); }
        public override decimal GetDecimal(int ordinal) { return (decimal)GetValue(ordinal); }
        public override double GetDouble(int ordinal) { return (double)GetValue(ordinal); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override Type GetFieldType(int ordinal) { return Current.Types[ordinal]; }
        public override float GetFloat(int ordinal) { return (float)GetValue(ordinal); }
        public override string GetName(int ordinal) { return Current.Names[ordinal]; }
        public override Guid GetGuid(int ordinal) { return (Guid)GetValue(ordinal); }
        public override short GetInt16(int ordinal) { return (short)GetValue(ordinal); }
        public override long GetInt64(int ordinal) { return (long)GetValue(ordinal); }
        public override string GetString(int ordinal)
        {
            object value = GetValue(ordinal);
            return value is string || value is DBNull ? (string)value : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        public override bool IsDBNull(int ordinal) { return GetValue(ordinal) == DBNull.Value; }
        /// <summary>
        /// Close only marks the reader closed and keeps the buffered rows, since no server work is
        /// left to release, unlike the library's reader, which holds its result on the server until
        /// it is closed.
        /// </summary>
        public override void Close() { closed = true; }
    }
}
