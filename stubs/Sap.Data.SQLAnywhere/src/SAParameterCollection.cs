// Stands in for SQL Anywhere's SAParameterCollection: the parameters of an SACommand, in order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Sap.Data.SQLAnywhere
{
    public sealed class SAParameterCollection : DbParameterCollection
    {
        private readonly List<SAParameter> items = new List<SAParameter>();

        internal SAParameterCollection()
        {
        }

        public new SAParameter this[int index] { get { return items[index]; } }

        public SAParameter Add(SAParameter value)
        {
            items.Add(value);
            return value;
        }

        public SAParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SAParameter(parameterName, value));
        }

        public override int Add(object value)
        {
            Add((SAParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains(value as SAParameter); }
        public override bool Contains(string value) { return IndexOf(value) != -1; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as SAParameter); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase)); }
        public override void Insert(int index, object value) { items.Insert(index, (SAParameter)value); }
        public override void Remove(object value) { items.Remove(value as SAParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (SAParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (SAParameter)value; }
    }
}
