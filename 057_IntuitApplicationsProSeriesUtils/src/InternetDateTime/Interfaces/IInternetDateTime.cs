/*
 * An internal contract that fetches the current date and time from the given URIs, returning a
 * nullable result.
 */
using System;

namespace Intuit.Applications.ProSeries.Utils.InternetDateTime.Interfaces
{
    internal interface IInternetDateTime
    {
        DateTime? GetCurrentDateTime(params string[] uri);
    }
}
