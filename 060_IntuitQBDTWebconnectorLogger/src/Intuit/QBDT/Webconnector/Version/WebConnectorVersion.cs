using System;

namespace Intuit.QBDT.Webconnector.Version
{
    class WebConnectorVersion
    {
        /// <summary>
        /// These are compile-time constants, so code that reads them takes in the value when it is
        /// built.
        /// </summary>
        public const string WC_VER = "3.0.0.94";
        public const string WC_COPYRIGHT = "Copyright © 2020";
    }
}
