// The host's part for NetworkCalls: one 8-byte NetworkCalls block and a zeroed CComBSTR slot for the answer, as the native caller holds them.
using System.Reflection; using System.Runtime.InteropServices;
var m1 = Assembly.LoadFrom("FeaturesInterop.dll").GetType("Module1");
Func<string, MethodInfo> fn = n => m1.GetMethod(n, BindingFlags.Static | BindingFlags.NonPublic);
Func<string, IntPtr> w = s => Marshal.StringToHGlobalUni(s);
IntPtr self = Marshal.AllocHGlobal(8), resp = Marshal.AllocHGlobal(8), status = Marshal.AllocHGlobal(8);
Marshal.WriteInt64(resp, 0); Marshal.WriteInt64(status, 0);
var port = Environment.GetEnvironmentVariable("PORT");
object r = fn("SendNetworkCommand").Invoke(null, new object[] { self, w("http://127.0.0.1:" + port + "/service/eoc"), w("<QBXML><Ping/></QBXML>"), w("Content-Type: text/xml\nX-Company: Sample"), w("post"), 10, resp });
Console.WriteLine("SendNetworkCommand -> " + r + ", response=" + Marshal.PtrToStringBSTR(Marshal.ReadIntPtr(resp)));
r = fn("SendNetworkCommandWithStatus").Invoke(null, new object[] { self, w("http://127.0.0.1:" + port + "/missing"), w(""), w(""), w("GET"), 10, resp, status });
Console.WriteLine("SendNetworkCommandWithStatus -> " + r + ", response=" + Marshal.PtrToStringBSTR(Marshal.ReadIntPtr(resp)) + ", status=" + Marshal.PtrToStringBSTR(Marshal.ReadIntPtr(status)));
r = fn("UploadFileToS3").Invoke(null, new object[] { self, w("http://127.0.0.1:" + port + "/bucket/t4.pdf?X-Amz-Signature=abc"), w(Environment.GetEnvironmentVariable("UPLOAD_FILE")), w("Content-Type: application/pdf"), 10, resp });
Console.WriteLine("UploadFileToS3 -> " + r + ", response=" + Marshal.PtrToStringBSTR(Marshal.ReadIntPtr(resp)));
