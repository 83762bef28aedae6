// Stands in for SQL Anywhere's SAParameter: one command parameter, kept as an Npgsql parameter.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;

namespace Sap.Data.SQLAnywhere
{
    public sealed class SAParameter : DbParameter
    {
        private readonly NpgsqlParameter inner = new NpgsqlParameter();
        private SADbType? saDbType;

        public SAParameter()
        {
        }

        public SAParameter(string parameterName, object value)
        {
            inner.ParameterName = parameterName;
            inner.Value = value;
        }

        public SADbType SADbType
        {
            get { return saDbType ?? SADbType.NVarChar; }
            set
            {
                saDbType = value;
                // Only Integer gets its own type. Every other SADbType is sent as varchar, while
                // SQL Anywhere keeps each type.
                inner.NpgsqlDbType = value == SADbType.Integer ? NpgsqlDbType.Integer : NpgsqlDbType.Varchar;
            }
        }

        public override DbType DbType { get { return inner.DbType; } set { inner.DbType = value; } }
        public override ParameterDirection Direction { get { return inner.Direction; } set { inner.Direction = value; } }
        public override bool IsNullable { get { return inner.IsNullable; } set { inner.IsNullable = value; } }
        public override string ParameterName { get { return inner.ParameterName; } set { inner.ParameterName = value; } }
        public override int Size { get { return inner.Size; } set { inner.Size = value; } }
        public override string SourceColumn { get { return inner.SourceColumn; } set { inner.SourceColumn = value; } }
        public override bool SourceColumnNullMapping { get { return inner.SourceColumnNullMapping; } set { inner.SourceColumnNullMapping = value; } }
        public override object Value { get { return inner.Value; } set { inner.Value = value; } }

        public override void ResetDbType()
        {
            saDbType = null;
            inner.ResetDbType();
        }

        /// <summary>
        /// The Npgsql parameter to send under the given name. SQL Anywhere converts a value to the
        /// parameter's type (an Integer parameter takes any whole number).
        /// </summary>
        internal NpgsqlParameter ToNpgsql(string name)
        {
            NpgsqlParameter p = inner.Clone();
            p.ParameterName = name;
            if (saDbType == SADbType.Integer && p.Value != null && p.Value != DBNull.Value)
            {
                p.Value = Convert.ToInt32(p.Value);
            }
            return p;
        }
    }
}
