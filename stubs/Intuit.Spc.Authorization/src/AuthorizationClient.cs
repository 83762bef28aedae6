// Stand-in for the Intuit.Spc.Authorization sign-in client, written from its caller in part 065 (OAuth2Provider).
// The sign-in service is not here: the client answers from the token file named by the environment variable
// SPC_AUTHORIZATION_TOKEN_FILE, re-read on every call, one line per signed-in identity slot:
//   <slot> <access token> <automatic sign-out time, UTC, ISO 8601>
// A slot is authorized while its line is there and its sign-out time is still ahead.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Intuit.Spc.Authorization
{
    public class AuthorizationClient
    {
        public const string TokenFileVariable = "SPC_AUTHORIZATION_TOKEN_FILE";

        private readonly string slot;

        public AuthorizationClient(DataStorageScope scope, IdentityEnvironment environment, string appToken, string offeringId, string slot)
        {
            this.slot = slot;
            Logger.Trace($"Client for slot {slot} ({environment}, {scope}, offering {offeringId})");
        }

        public static IdentityEnvironment ConvertIdentityEnvironmentTextToEnumeration(string text)
        {
            return (IdentityEnvironment)Enum.Parse(typeof(IdentityEnvironment), text, true);
        }

        public Task<CheckAuthorizationResult> CheckAuthorizationAsync()
        {
            return Task.Run(() =>
            {
                var result = new CheckAuthorizationResult { AuthorizationState = AuthorizationState.NotAuthorized };
                string[] entry = FindEntry();
                if (entry != null && SignOutTime(entry) > DateTime.UtcNow)
                {
                    result.AuthorizationState = AuthorizationState.Authorized;
                    result.WebRequestAuthorizationHeaders = new WebHeaderCollection { { "Authorization", "Bearer " + entry[1] } };
                }
                Logger.Trace($"Slot {slot}: {result.AuthorizationState}");
                return result;
            });
        }

        public Task<TimeSpan> GetTimeUntilAutomaticSignOutAsync()
        {
            return Task.Run(() =>
            {
                string[] entry = FindEntry() ?? throw new InvalidOperationException($"Slot {slot} is not signed in");
                TimeSpan left = SignOutTime(entry) - DateTime.UtcNow;
                return left < TimeSpan.Zero ? TimeSpan.Zero : left;
            });
        }

        private string[] FindEntry()
        {
            string path = Environment.GetEnvironmentVariable(TokenFileVariable);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            return File.ReadAllLines(path)
                .Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .FirstOrDefault(fields => fields.Length == 3 && fields[0] == slot);
        }

        private static DateTime SignOutTime(string[] entry)
        {
            return DateTime.Parse(entry[2], CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }
    }
}
