// Stand-in for the Web Connector's cloud, as a console program: ICECloud.exe [httpPort] [icePort] (default 18770 18771).
// Typed commands: "push <realmId> <json data>" sends a request to the realm's connection and prints the answer;
// "log" prints what the cloud received. It keeps running after standard input ends, until killed.
using System;
using System.Threading;

namespace ICECloud
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int httpPort = args.Length > 0 ? int.Parse(args[0]) : 18770;
            int icePort = args.Length > 1 ? int.Parse(args[1]) : 18771;
            using (var cloud = new CloudStandIn(httpPort, icePort))
            {
                Console.WriteLine("cloud config " + cloud.ConfigUrl + ", ICE " + cloud.IceUrl);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] words = line.Split(new[] { ' ' }, 3);
                    try
                    {
                        if (words[0] == "push" && words.Length == 3)
                        {
                            Console.WriteLine("answer: " + cloud.Push(words[1], words[2], "{\"operation\":\"publishEvent\"}", TimeSpan.FromSeconds(10)));
                        }
                        else if (words[0] == "log")
                        {
                            foreach (string received in cloud.Received) Console.WriteLine(received);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("error: " + e.Message);
                    }
                }
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
