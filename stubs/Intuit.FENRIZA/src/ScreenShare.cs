// Stand-in for Intuit.FENRIZA.ScreenShare: starts a screen-sharing session for the product. No session
// service is here: a launch checks its arguments and reports the start through the client's telemetry.
using System;
using System.Collections.Generic;

namespace Intuit.FENRIZA.ScreenShare.Interfaces
{
    public interface IClientUtil
    {
        void SendTelemetry(string scenario, string messageIdentifier, Dictionary<string, string> keysAndValue);
    }

    public interface IScreenShareInit
    {
        void Launch(IClientUtil clientUtil, string productName, string productYear, string environment);
    }
}

namespace Intuit.FENRIZA.ScreenShare
{
    using Intuit.FENRIZA.ScreenShare.Interfaces;

    public class ScreenShareInit : IScreenShareInit
    {
        public void Launch(IClientUtil clientUtil, string productName, string productYear, string environment)
        {
            if (clientUtil == null) throw new ArgumentNullException(nameof(clientUtil));
            clientUtil.SendTelemetry("ScreenShare", "Launch", new Dictionary<string, string>
            {
                { "ProductName", productName }, { "ProductYear", productYear }, { "Environment", environment }
            });
        }
    }
}
