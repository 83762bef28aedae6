using System;

namespace Intuit.Platform.Client.Core
{
    /// <summary>
    /// A workplace platform host: scheme, name and host name, and the URL of a database on it.
    /// </summary>
    public interface IPlatformHost
    {
        string ConnectionScheme { get; }

        string CustomerFacingName { get; }

        string Hostname { get; }

        bool UseSecureConnectionScheme { get; }

        Uri MakeDbidUrl(string dbid);
    }
}
