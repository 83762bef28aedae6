/*
 * Declares on-demand login for a given AuthType, which reports success or failure to a callback
 * that takes a ref Boolean handled argument.
 */
using System;

namespace FenriVex.Browser.AuthUtils
{
    public interface IODAuthCallback
    {
        void odAuthSucceded(ref Boolean handled);

        void odAuthFailed(ref Boolean handled);
    }

    public interface IODLoginHydrate
    {
        bool OnDemandLoginHydrate(AuthType odAuthType, IODAuthCallback odAuthCallBack);
    }
}
