// The host's part for the browser's scripts and hydration, the SAS / mileage scripts and Melio: Module1's functions
// called by name as the native host calls them (several calls on one browser, so one process).
using System.Dynamic;
using System.Reflection;
using System.Runtime.InteropServices;
static class HostPart {
    static Type bridge = Assembly.LoadFrom("FeaturesInterop.dll").GetType("Module1");
    public static IntPtr S(string text) { return Marshal.StringToHGlobalAnsi(text); }
    public static object Call(string name, params object[] args) {
        return bridge.GetMethods(BindingFlags.Static | BindingFlags.NonPublic).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(null, args);
    }
    public static BrowserCore.BrowserCoreControl Browser(string id) {
        var o = new ExpandoObject(); var d = (IDictionary<string, object>)o; d["InstanceId"] = id; d["Hydrator"] = "QBDT_OII_FULL"; d["URL"] = "https://app.vendor.example/page";
        return BrowserCore.BrowserPlatform.Instance.CreateBrowserInstance(o, null);
    }
    public static void Run() {
        var b1 = Browser("b1");
        Call("ExecuteBrowserJavaScript", S("b1"), S("window.refresh()"));
        Call("DoHydration", S("b1"), S("b1"), 4, S("{'targetHydratorType':'QBDT_OII_FULL','targetHydratedURL':'https://id.vendor.example/h?t=42'}"));
        Console.WriteLine("b1 ran " + b1.Scripts.Count + " scripts: " + b1.Scripts[0] + "; the hydration script loads https://id.vendor.example/h?t=42: " + b1.Scripts[1].Contains("'https://id.vendor.example/h?t=42'"));
        var b2 = Browser("b2");
        Call("DoHydrationAsync", S("b2"), S("b2"), 4, S("{'targetHydratorType':'QBDT_OII_FULL','targetHydratedURL':'https://id.vendor.example/h?t=43'}"));
        for (int i = 0; i < 50 && b2.Scripts.Count == 0; i++) System.Threading.Thread.Sleep(100);
        Console.WriteLine("b2 (async) ran " + b2.Scripts.Count + " script with t=43: " + b2.Scripts.All(x => x.Contains("t=43")));
        var sas = Browser("biid-appshell-1-sas"); FenriVex.AppShell.Plugins.SASPlugin.SASBrowserIdRepo.Instance.BrowserInstanceId = sas.InstanceId;
        Call("jsExecuteImpl", S("window.sas.refresh()"));
        var mileage = Browser("biid-appshell-2-mileage"); FenriVex.AppShell.Plugins.MileagePlugin.MileageBrowserIdRepo.Instance.BrowserInstanceId = mileage.InstanceId;
        Call("ExecuteJSForTrackMileage", S("window.mileage.update(3)"));
        Console.WriteLine("SAS ran: " + string.Join(" | ", sas.Scripts) + "; mileage ran: " + string.Join(" | ", mileage.Scripts));
        Call("OpenMelioSdkConnection"); Console.WriteLine("Melio pending: " + Call("HasMelioPendingSync"));
        Call("CloseMelioSdkConnection"); Console.WriteLine("Melio pending: " + Call("HasMelioPendingSync"));
    }
}
HostPart.Run();
