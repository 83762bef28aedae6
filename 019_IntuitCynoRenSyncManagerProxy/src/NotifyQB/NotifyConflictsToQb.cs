/*
 * Defines the conflict details passed by reference to the native conflict call: a sequential,
 * Unicode-marshalled struct holding a message, a tool link and its text, plus enums for how the
 * link opens and whether an icon shows.
 */
using System.Runtime.InteropServices;

namespace Intuit.CynoRen.SyncManagerProxy.NotifyQB
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct SMConflictResolutionInfo
    {
        public string ConflictMessage;

        public string ConflictToolUrl;

        public string ConflictToolText;

        public LinkAction LinkAction;

        public ShowIcon ShowIcon;
    }
    //Hide, Show Icon
    internal enum ShowIcon
    {
        Hide = 0,
        Show = 1,
    }

    // Embedded, StandAloneLink
    internal enum LinkAction
    {
        EmbeddedBrowser = 1,
        StandAloneBrowser,
    }
}
