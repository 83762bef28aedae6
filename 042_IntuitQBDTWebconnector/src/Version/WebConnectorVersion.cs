using System;

namespace Intuit.QBDT.Webconnector.Version
{
    /// <summary>
    /// Both values are compile-time constants, so referencing assemblies embed them and need
    /// rebuilding when they change.
    /// </summary>
    class WebConnectorVersion
    {
        // Version string for Web connectors Version

        public const string WC_VER = "3.0.0.94";
        public const string WC_COPYRIGHT = "Copyright © 2020";
        
    }
}
