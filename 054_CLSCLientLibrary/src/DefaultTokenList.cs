/*
 * Supplies a fixed set of five token strings, each an optional prefix joined to an angle-bracketed
 * marker.
 */
using System.Collections.Generic;

namespace CLSCLientLibrary
{
    class DefaultTokenList
    {
        private const string IPDToken = "<IPD_TOKEN>";
        private const string ActiveXToken = "ActiveX<IPD_TOKEN>";
        private const string JavascriptToken = "JavaScript<IPD_TOKEN>";
        private const string LEDToken="LED<LED_TOKEN>";
        private const string TernToken="TERN<TERN_TOKEN>";

        public static ICollection<string> GetTokens()
        { 
            // A new list is built on every call, so a caller may change its copy freely.
            return new List<string>{IPDToken, ActiveXToken, JavascriptToken, LEDToken, TernToken};
        }
    }
}
