/// <summary>
/// Names an assembly, a type within it and two method names, plus a set of string labels for API
/// version, connection, opt-in, open, mode and release settings. The fields are static and not
/// readonly, so any code can reassign them at run time. The empty constructor adds nothing.
/// </summary>
public class IPDFactConstants
{
    public IPDFactConstants()
    {
    }

    public static string AssemblyName = "FactsEngine.API.dll";
    public static string TypeName = "Intuit.FenriVex.FactsEngine.API.FactsEngineAPI";
    public static string CmdTestMethodName = "RunNow";
    public static string MethodName = "NotifyQBStatus";
    
    public static string APIVersionString       = "APIVersion";
    public static string ConnectionString       = "ConnectionString";
    public static string OptInStatus            = "OptInStatus";
    public static string CFOpen                 = "CFOpen";
    public static string MultiUserMode          = "MultiUserMode";
    public static string ServerMode             = "ServerMode";
    public static string ControlledRelease      = "ControlledRelease";
    public static string IPDFactsEnabledForMultiUser = "IPDFactsEnabledForMultiUser";

}
