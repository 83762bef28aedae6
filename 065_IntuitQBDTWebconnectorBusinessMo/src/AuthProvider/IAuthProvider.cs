/*
 * Supplies request headers, token validity and days left before automatic sign-out for a
 * connection id, with optional setup arguments passed to Initialize.
 */
using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider
{
    public interface IAuthProvider
    {
        void Initialize(string args = null);

        IDictionary<string, string> GetAuthHeaders(string connectionId);
        bool IsTokenValid(string connectionId);
        int GetDaysUntilAutomaticSignOut(string connectionId);
    }
}
