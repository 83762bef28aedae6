namespace Intuit.QBDT.Webconnector.Version
{
    internal class WebConnectorVersion
    {
        /// <summary>
        /// Const values are copied into using code at compile time; rebuild after changing them.
        /// </summary>
        public const string WC_VER = "3.0.0.94";
        public const string WC_COPYRIGHT = "Copyright © 2020";

    }
}
