using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QB64XL32ConnectManaged;

internal static class Module1
{
    /// <summary>
    /// The local server's start: registers GetQBData64's class factory for COM clients, serves them on this thread's
    /// message loop, and withdraws the factory at the end. Returns 1 where COM registration is not to be had.
    /// </summary>
    [STAThread]
    public static int Main()
    {
        RegistrationServices services = new RegistrationServices();
        int cookie;
        try
        {
            cookie = services.RegisterTypeForComClients(typeof(GetQBData64), RegistrationClassContext.LocalServer, RegistrationConnectionType.MultipleUse);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("COM class registration not available: " + ex.Message);
            return 1;
        }
        try
        {
            System.Windows.Forms.Application.Run();
        }
        finally
        {
            services.UnregisterTypeForComClients(cookie);
        }
        return 0;
    }
}
