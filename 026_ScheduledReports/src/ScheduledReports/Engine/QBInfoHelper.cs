using System;
using System.Security.Cryptography;
using System.Text;
using ManagedCommon.Utils;
using ScheduledReports.Engine.DataAccess;

namespace ScheduledReports.Engine
{
    /// <summary>
    /// Facts about the open company that the scheduled reports need
    /// </summary>
    public class QBInfoHelper
    {
        private static readonly QBInfoHelper instance = new QBInfoHelper();

        public static QBInfoHelper Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// A name for the open company file that is the same on every run: hex MD5 of its path (DBF of the host's database connection)
        /// </summary>
        public string GetUniqueHashCode()
        {
            string companyFile = new DbConnectionData(new ProxyToQb().GetDbConnectionString() ?? string.Empty, true).FileName.ToUpperInvariant();
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(companyFile))).Replace("-", string.Empty);
            }
        }
    }
}
