using System;
using System.Runtime.CompilerServices;

namespace QB64XL32ConnectManaged;

internal static class Module1
{
    /// <summary>
    /// Main is empty; work happens only when COM clients create GetQBData64.
    /// </summary>
    [STAThread]
    public static void Main()
    {
    }
}
