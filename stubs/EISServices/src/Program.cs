// Stand-in for the EIS account and commerce services, as a program: EISServices.exe <base URL> <data.xml>
using System;
using System.Threading;

namespace EISServices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: EISServices.exe http://127.0.0.1:<port>/ <data.xml>");
                return 2;
            }
            using (new EISServiceStandIn(args[0], EISServiceData.Load(args[1])))
            {
                Console.WriteLine("serving " + args[0] + "AccountInterface and " + args[0] + "CommerceInterface");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
