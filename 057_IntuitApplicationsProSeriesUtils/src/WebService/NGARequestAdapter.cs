/*
 * Base for converting a key=value request string into JSON: subclasses implement GetJSON and use
 * PreProcess and ParseOldString.
 */
using Intuit.Applications.ProSeries.Utils.JSON;
using Intuit.Applications.ProSeries.Utils.WebService.Enums;
using Intuit.Applications.ProSeries.UtilsIni;
using System;
using System.Collections.Generic;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    public abstract class NGARequestAdapter
    {
        public NGARequestAdapter() { }

        public abstract string GetJSON(string dataString);

        /// <summary>
        /// Lowercases the whole string, values included, so keys must be looked up in lowercase.
        /// </summary>
        public string PreProcess(string dataString)
        {
            return dataString.ToLower();
        }

        /// <summary>
        /// "a=1&amp;b=2" gives a→1 and b→2. A repeated key throws ArgumentException, a pair without
        /// '=' throws IndexOutOfRangeException, and in "k=x=y" only x is kept.
        /// </summary>
        public Dictionary<string, string> ParseOldString(string dataString)
        {
            Dictionary<string, string> paramDict = new Dictionary<string, string>();

            var paramSet = dataString.Split('&');
            foreach(var paramString in paramSet)
            {
                var paramValue = paramString.Split('=');
                paramDict.Add(paramValue[0], paramValue[1]);
            }

            return paramDict;
        }
    }
}
