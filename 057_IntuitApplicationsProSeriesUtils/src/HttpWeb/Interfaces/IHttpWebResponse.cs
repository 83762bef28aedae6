using System;
using System.Net;

namespace Intuit.Applications.ProSeries.Utils.HttpWeb.Interfaces
{
    /// <summary>
    /// Represents a simplified and testable version of HttpWebResponse
    /// </summary>
    /// https://stackoverflow.com/questions/25823903/why-does-microsoft-want-people-to-use-the-webrequest-base-classes-instead-of-ht
    public interface IHttpWebResponse : IDisposable
    {
        /// <summary>
        /// Only the headers are exposed; callers must dispose the response.
        /// </summary>
        WebHeaderCollection Headers { get; }
    }
}
