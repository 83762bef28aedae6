/*
 * Plays the server side of an SMTP exchange on the loopback address, so mail can be sent and
 * inspected without a real server. A background thread accepts one client at a time, answers each
 * command with a success code and stores the text of each DATA section in Messages under a lock.
 * Dispose stops the listener, after which connections fail and the thread ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests.ScheduledReportsTests
{
    /// <summary>
    /// A tiny SMTP server on 127.0.0.1: accepts every command and keeps each message's DATA.
    /// </summary>
    internal sealed class SmtpListener : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port, and Port reads it back after Start.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly List<string> Messages = new List<string>();

        public SmtpListener()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        private void Serve()
        {
            try
            {
                // Once the listener is stopped, AcceptTcpClient throws; the filtered catch
                // swallows that and ends the thread.
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        // A read from a stalled client throws after ten seconds instead of waiting
                        // forever.
                        client.ReceiveTimeout = 10000;
                        Session(client.GetStream());
                    }
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is IOException || e is InvalidOperationException)
            {
            }
        }

        private void Session(NetworkStream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            writer.WriteLine("220 127.0.0.1 ready");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Commands are matched on their first four characters, upper-cased, so "quit" and
                // "QUIT" match alike. A line of four characters or fewer is used whole.
                string command = line.Length > 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                if (command == "DATA")
                {
                    writer.WriteLine("354 send");
                    var message = new StringBuilder();
                    // Lines up to the lone "." terminator are kept with their line ends, and the
                    // terminator itself is not stored.
                    while ((line = reader.ReadLine()) != null && line != ".")
                    {
                        message.AppendLine(line);
                    }
                    lock (Messages) Messages.Add(message.ToString());
                    writer.WriteLine("250 queued");
                }
                else if (command == "QUIT")
                {
                    writer.WriteLine("221 bye");
                    // Returning lets the using in Serve close the client, and the loop then
                    // accepts the next one.
                    return;
                }
                else
                {
                    writer.WriteLine("250 ok");
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
