// The host's part for the window procedures: it sends each window its HAP-id message (the number FeaturesBridge gives)
// with lParam pointing at a zeroed character buffer, reads the id written there, then sends WM_DESTROY (2).
using System; using System.Reflection; using System.Runtime.InteropServices;
var m1 = Assembly.LoadFrom("FeaturesInterop.dll").GetType("Module1");
Func<string, MethodInfo> fn = n => m1.GetMethod(n, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
IntPtr buf = Marshal.AllocHGlobal(512);
Func<string, int, string> send = (proc, msg) => {
    for (int i = 0; i < 512; i++) Marshal.WriteByte(buf, i, 0);
    object[] a = { IntPtr.Zero, msg, IntPtr.Zero, buf, false };
    object ret;
    try { ret = fn(proc).Invoke(null, a); } catch (TargetInvocationException e) { return "throws " + e.InnerException.GetType().Name + ": " + e.InnerException.Message; }
    return "returns " + ret + ", handled=" + a[4] + ", buffer=\"" + Marshal.PtrToStringUni(buf) + "\"";
};
foreach (var p in new[] { "HapIdWindowProc:GetWindowsHapIdMessage", "ScheduledReportsCenterWindowProc:GetWindowsHapIdMessage", "ToDoWindowProc:GetToDoWindowsHapIdMessage",
    "LeadWindowProc:GetLeadWindowsHapIdMessage", "CalendarWindowProc:GetCalendarWindowsHapIdMessage", "DocWindowProc:GetDocWindowsHapIdMessage", "MiniDocWindowProc:GetDocWindowsHapIdMessage",
    "HelpWindowProc:Get1099WindowsHapIdMsg", "DashboardWindowProc:GetWindowsHapIdMessage", "CompanyInfoEditWindowProc:GetWindowsHapIdMessage", "SetUpTasksWindowProc:GetWindowsHapIdMessage" }) {
    var s = p.Split(':');
    int msg = (int)fn(s[1]).Invoke(null, null);
    Console.WriteLine(s[0] + "(" + s[1] + " = " + msg + "): " + send(s[0], msg));
    Console.WriteLine(s[0] + "(WM_DESTROY): " + send(s[0], 2));
}
