using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider
{
    /// <summary>
    /// Simple Auth Provider implementation would just act as a no op, web service should handle its own authentication.
    /// </summary>
    public class SimpleAuthProvider : IAuthProvider
    {
        /// <summary>
        /// No-op provider: no headers, tokens are always valid, and zero days until sign-out.
        /// </summary>
        public SimpleAuthProvider(IConfigurationManager config)
        {

        }
        public IDictionary<string, string> GetAuthHeaders(string connectionId)
        {
            // Callers must accept null here; NetworkCommands skips null headers.
            return null;
        }

        public void Initialize(string args = null)
        {
            
        }

        public bool IsTokenValid(string connectionId)
        {
            return true;
        }

        public int GetDaysUntilAutomaticSignOut(string connectionId)
        {
            return 0;
        }
    }
}
