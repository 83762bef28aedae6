/*
 * Prints only the message text of each entry that passes the base level filter to the console,
 * without time, level or caller.
 */
using System;
namespace Intuit.QBDT.Webconnector.Logger
{
    public class ConsoleLogger : LoggerBase
    {
        public ConsoleLogger(LogLevel level) : base(level)
        {
        }

        protected override void WriteLog(LoggerEventArgs args)
        {
            Console.WriteLine(args.Message);
        }
    }
}
