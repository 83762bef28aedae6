// Stand-in for the Intuit.Spc.Authorization sign-in client's result, enumerations and trace switch,
// written from its caller in part 065 (OAuth2Provider).
using System.Diagnostics;
using System.Net;

namespace Intuit.Spc.Authorization
{
    public enum AuthorizationState
    {
        NotAuthorized,
        Authorized
    }

    public enum DataStorageScope
    {
        CurrentUser,
        AllUsersOnThisMachine
    }

    public enum IdentityEnvironment
    {
        Production,
        EndToEnd
    }

    public class CheckAuthorizationResult
    {
        public AuthorizationState AuthorizationState { get; set; }
        public WebHeaderCollection WebRequestAuthorizationHeaders { get; set; }
    }

    public static class Logger
    {
        private static readonly TraceSource source = new TraceSource("Intuit.Spc.Authorization", SourceLevels.Warning);

        public static SourceLevels TraceSourceLevels
        {
            get { return source.Switch.Level; }
            set { source.Switch.Level = value; }
        }

        internal static void Trace(string message)
        {
            source.TraceEvent(TraceEventType.Verbose, 0, message);
        }
    }
}
