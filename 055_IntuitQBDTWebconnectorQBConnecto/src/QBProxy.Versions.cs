using System.Globalization;
using System.Linq;

namespace Intuit.QBDT.Webconnector.QBConnector
{
	public sealed partial class QBProxy
    {
        /// <summary>
        /// The highest of the qbXML versions the host speaks for the session.
        /// </summary>
        public string GetMaxVersion(string ticket)
        {
            string[] versions = (string[])rp.QBXMLVersionsForSession(ticket);
            return versions.OrderBy(v => decimal.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal n) ? n : 0m).LastOrDefault();
        }
    }
}
