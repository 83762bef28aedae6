/*
 * Attribute placed at most once on a field, carrying one integer ID passed to its constructor.
 */
using System;

namespace HomePageInsights.DataAccess
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumReportID : System.Attribute
    {
        public int ID { get; set; }

        public EnumReportID(int id)
        {
            ID = id;
        }
    }
}
