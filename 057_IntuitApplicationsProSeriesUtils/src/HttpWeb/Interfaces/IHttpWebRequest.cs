using System.Net;

namespace Intuit.Applications.ProSeries.Utils.HttpWeb.Interfaces
{
    /// <summary>
    /// Represents a simplified and testable version of HttpWebRequest
    /// </summary>
    /// <remarks>
    /// This IHttpWebRequest does not carry the same limitations as HttpWebRequest
    /// https://stackoverflow.com/questions/25823903/why-does-microsoft-want-people-to-use-the-webrequest-base-classes-instead-of-ht
    /// </remarks>
    public interface IHttpWebRequest
    {
        /// <summary>
        /// Write-only so callers set up a request but read nothing back but the response.
        /// </summary>
        int Timeout { set; }
        string Method { set; }

        IHttpWebResponse GetResponse();
    }
}
