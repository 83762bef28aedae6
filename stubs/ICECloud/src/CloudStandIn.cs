// Stand-in for the Web Connector's cloud services, on 127.0.0.1:
// - ICE, the RSocket event endpoint: web socket handshake (an Authorization header is required), then the frames of
//   stubs/RSocket/src/Frame.cs; answers addConnection, addSubscription and deleteSubscription (of one channel, an app,
//   to the realm's topic: the topic stays while another channel holds it; each reply names the topic for its channel),
//   publishEvent, and pushes requests to a realm's connection (Push) and returns the client's answer.
// - IDN, the cloud config: GET /config.json names the status API below.
// - The app status API: POST /status {"RealmId","AppId":[..]} with "Authorization: Bearer <token>" (else 401) answers
//   each app "Connected" while an open connection of its realm holds the app's subscription, else "Disconnected".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RSocket;

namespace ICECloud
{
    public class CloudStandIn : IDisposable
    {
        private class Client
        {
            public Stream Stream;
            public string RealmId;
            public string Authorization;
            public readonly object SendLock = new object();
            public readonly Dictionary<string, HashSet<string>> Topics = new Dictionary<string, HashSet<string>>();   // topic: channels
            public readonly ConcurrentDictionary<int, TaskCompletionSource<Frame>> Pushes = new ConcurrentDictionary<int, TaskCompletionSource<Frame>>();
            public int LastPushId;
        }

        private readonly TcpListener ice;
        private readonly HttpListener http;
        private readonly ConcurrentDictionary<Client, bool> clients = new ConcurrentDictionary<Client, bool>();

        /// <summary>One line per request the cloud received: "operation realm detail".</summary>
        public ConcurrentQueue<string> Received { get; } = new ConcurrentQueue<string>();

        public int HttpPort { get; private set; }
        public int IcePort { get; private set; }
        public string IceUrl { get { return "ws://127.0.0.1:" + IcePort + "/ice"; } }
        public string ConfigUrl { get { return "http://127.0.0.1:" + HttpPort + "/config.json"; } }

        /// <summary>Port 0 takes a free port.</summary>
        public CloudStandIn(int httpPort = 0, int icePort = 0)
        {
            ice = new TcpListener(IPAddress.Loopback, icePort);
            ice.Start();
            IcePort = ((IPEndPoint)ice.LocalEndpoint).Port;
            HttpPort = httpPort != 0 ? httpPort : FreePort();
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
            http.Start();
            Task.Run(AcceptIce);
            Task.Run(ServeHttp);
        }

        public bool IsConnected(string realmId)
        {
            return clients.Keys.Any(c => c.RealmId == realmId);
        }

        /// <summary>Sends a request to the realm's connection and returns the data of its answer.</summary>
        public string Push(string realmId, string data, string metadata, TimeSpan timeout)
        {
            Client client = clients.Keys.FirstOrDefault(c => c.RealmId == realmId);
            if (client == null)
            {
                throw new InvalidOperationException("No connection for realm " + realmId);
            }
            int id = Interlocked.Add(ref client.LastPushId, 2);   // server streams are even
            var answer = new TaskCompletionSource<Frame>();
            client.Pushes[id] = answer;
            Send(client, new Frame(FrameType.RequestResponse, id, metadata, data));
            if (!answer.Task.Wait(timeout))
            {
                throw new TimeoutException("No answer from realm " + realmId);
            }
            return answer.Task.Result.DataText;
        }

        private async Task AcceptIce()
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = await ice.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;   // stopped
                }
                var _ = Task.Run(() => Serve(tcp));
            }
        }

        private void Serve(TcpClient tcp)
        {
            var client = new Client { Stream = tcp.GetStream() };
            try
            {
                if (!Handshake(client))
                {
                    return;
                }
                clients[client] = true;
                while (true)
                {
                    byte[] message = ReadMessage(client);
                    if (message == null)
                    {
                        break;
                    }
                    Handle(client, Frame.Decode(message));
                }
            }
            catch (Exception)
            {
                // the client went away
            }
            finally
            {
                clients.TryRemove(client, out _);
                tcp.Close();
            }
        }

        private bool Handshake(Client client)
        {
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string line;
            while ((line = ReadLine(client.Stream)) != "")
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            string key;
            // Of the opening request only the Sec-WebSocket-Key and Authorization headers are
            // checked in this stub. The request line, the path, Upgrade, Connection and
            // Sec-WebSocket-Version are never read, whereas RFC 6455 has a server check them and
            // refuse any version other than 13.
            if (!headers.TryGetValue("Sec-WebSocket-Key", out key) || !headers.TryGetValue("Authorization", out client.Authorization)
                || string.IsNullOrEmpty(client.Authorization))
            {
                WriteText(client.Stream, "HTTP/1.1 401 Unauthorized\r\nContent-Length: 0\r\n\r\n");
                return false;
            }
            headers.TryGetValue("intuit_realmid", out client.RealmId);
            string accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            WriteText(client.Stream, "HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
            return true;
        }

        private void Handle(Client client, Frame frame)
        {
            switch (frame.Type)
            {
                case FrameType.KeepAlive:
                    Send(client, new Frame(FrameType.KeepAlive, 0, "", ""));
                    break;
                case FrameType.Payload:
                case FrameType.Error:
                    TaskCompletionSource<Frame> push;
                    if (client.Pushes.TryRemove(frame.StreamId, out push))
                    {
                        push.SetResult(frame);
                    }
                    break;
                case FrameType.RequestResponse:
                    Send(client, Answer(client, frame));
                    break;
            }
        }

        private Frame Answer(Client client, Frame request)
        {
            string operation = (string)JObject.Parse(request.MetadataText)["operation"];
            JObject data = string.IsNullOrEmpty(request.DataText) ? new JObject() : JObject.Parse(request.DataText);
            Received.Enqueue(operation + " " + client.RealmId + " " + request.DataText);
            object reply;
            switch (operation)
            {
                case "addConnection":
                    reply = new { intuit_tid = Guid.NewGuid().ToString(), connectionId = Guid.NewGuid().ToString() };
                    break;
                case "addSubscription":
                case "deleteSubscription":
                    var topics = data["topics"].Select(t => (string)t + "." + (string)data["target"]).ToList();
                    string channel = (string)data["channelId"] ?? "";
                    lock (client.Topics)
                    {
                        foreach (var topic in topics)
                        {
                            HashSet<string> channels;
                            if (!client.Topics.TryGetValue(topic, out channels)) client.Topics[topic] = channels = new HashSet<string>();
                            if (operation == "addSubscription") channels.Add(channel); else channels.Remove(channel);
                            if (channels.Count == 0) client.Topics.Remove(topic);
                        }
                    }
                    reply = operation == "addSubscription"
                        ? (object)new { intuit_tid = Guid.NewGuid().ToString(), subscribedTopics = topics, invalidTopics = new string[0] }
                        : new { unsubscribedTopics = topics, invalidTopics = new string[0] };
                    break;
                case "publishEvent":
                    reply = new { publishSucceed = true };
                    break;
                default:
                    return new Frame(FrameType.Error, request.StreamId, "", "Unknown operation " + operation);
            }
            return new Frame(FrameType.Payload, request.StreamId, "", JsonConvert.SerializeObject(reply));
        }

        private bool IsSubscribed(string realmId, string channel)
        {
            return clients.Keys.Where(c => c.RealmId == realmId).Any(c => { lock (c.Topics) return c.Topics.Values.Any(channels => channels.Contains(channel)); });
        }

        private async Task ServeHttp()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await http.GetContextAsync();
                }
                catch (Exception)
                {
                    return;   // stopped
                }
                string reply;
                if (context.Request.Url.AbsolutePath == "/config.json")
                {
                    reply = JsonConvert.SerializeObject(new { StatusAPIEndpoint = "http://127.0.0.1:" + HttpPort + "/status" });
                }
                else if (!(context.Request.Headers["Authorization"] ?? "").StartsWith("Bearer ") || context.Request.Headers["Authorization"].Length <= 7)
                {
                    Received.Enqueue("status refused: no bearer token");
                    context.Response.StatusCode = 401;
                    reply = "";
                }
                else
                {
                    JObject body = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                    string realm = (string)body["RealmId"];
                    Received.Enqueue("status " + realm + " " + body.ToString(Formatting.None));
                    reply = JsonConvert.SerializeObject(new
                    {
                        RealmId = realm,
                        AppStatus = body["AppId"].Select(app => new { AppId = (string)app, Status = IsSubscribed(realm, (string)app) ? "Connected" : "Disconnected", Message = "", HostName = "" })
                    });
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        // RFC 6455 framing, server side: client frames are masked, server frames are not.
        private static byte[] ReadMessage(Client client)
        {
            var message = new MemoryStream();
            while (true)
            {
                byte[] head = ReadExactly(client.Stream, 2);
                // The three RSV bits of the first byte are ignored here, and any opcode other than
                // close, ping and pong is taken as message data. Under RFC 6455 a server fails the
                // connection when it sees a set RSV bit or an unknown opcode without a negotiated
                // extension.
                int opcode = head[0] & 0x0F;
                long length = head[1] & 0x7F;
                if (length >= 126)
                {
                    byte[] extended = ReadExactly(client.Stream, length == 126 ? 2 : 8);
                    length = 0;
                    foreach (byte b in extended) length = (length << 8) | b;
                }
                // A client frame without the mask bit is still accepted in this stub and its
                // payload is taken as sent. Under RFC 6455 a server fails the connection on any
                // unmasked client frame.
                byte[] mask = (head[1] & 0x80) != 0 ? ReadExactly(client.Stream, 4) : new byte[4];
                byte[] payload = ReadExactly(client.Stream, (int)length);
                for (int i = 0; i < payload.Length; i++) payload[i] ^= mask[i % 4];

                switch (opcode)
                {
                    case 0x8:   // close: answer it and stop
                        WriteFrame(client, 0x8, new byte[0]);
                        return null;
                    case 0x9:   // ping
                        WriteFrame(client, 0xA, payload);
                        continue;
                    case 0xA:   // pong (keep-alive)
                        continue;
                }
                message.Write(payload, 0, payload.Length);
                if ((head[0] & 0x80) != 0)
                {
                    return message.ToArray();
                }
            }
        }

        private static void Send(Client client, Frame frame)
        {
            WriteFrame(client, 0x2, frame.Encode());
        }

        private static void WriteFrame(Client client, int opcode, byte[] payload)
        {
            var header = new List<byte> { (byte)(0x80 | opcode) };
            if (payload.Length < 126)
            {
                header.Add((byte)payload.Length);
            }
            else if (payload.Length <= ushort.MaxValue)
            {
                header.Add(126);
                header.Add((byte)(payload.Length >> 8));
                header.Add((byte)payload.Length);
            }
            else
            {
                header.Add(127);
                for (int shift = 56; shift >= 0; shift -= 8) header.Add((byte)((long)payload.Length >> shift));
            }
            lock (client.SendLock)
            {
                client.Stream.Write(header.ToArray(), 0, header.Count);
                client.Stream.Write(payload, 0, payload.Length);
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != '\n')
            {
                if (b < 0) throw new EndOfStreamException();
                if (b != '\r') line.Append((char)b);
            }
            return line.ToString();
        }

        private static void WriteText(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            ice.Stop();
            http.Close();
            foreach (var client in clients.Keys)
            {
                client.Stream.Close();
            }
        }
    }
}
