/*
 * Opens a URL through the shell's default handler and, if that throws, retries by starting
 * IExplore.exe with the URL as its argument; an exception from the retry is caught and nothing is
 * reported to the caller.
 */
using System;
using System.Diagnostics;

namespace InetClnt.BrowserUtility
{
    public class BrowserUtilityFunctions
    {
        public void ICOpenUrl(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception e)
            {
                ICOpenUrlWithInternetExplorer(url);
            }
        }

        public void ICOpenUrlWithInternetExplorer(string url)
        {
            try
            {
                Process.Start("IExplore.exe",url);
            }
            catch (Exception e)
            {
            }
        }

    }
}
