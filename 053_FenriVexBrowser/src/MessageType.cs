using System;

// The using list of the lost QBBrowser class that stood here named assemblies this part does not use.
namespace FenriVex.Browser
{
    /// <summary>
    /// Sets which components receive hydration: all, one, all except the sender, sign in first, or
    /// one using a supplied address.
    /// </summary>
    public enum MessageType
    {
        HYDRATE_ALL,
        HYDRATE_ONE,
        HYDRATE_ALL_BUT_SENDER,
        LOGIN_AND_HYDRATE,
        HYDRATE_ONE_WITHPROVIDEDURL
    }
}
