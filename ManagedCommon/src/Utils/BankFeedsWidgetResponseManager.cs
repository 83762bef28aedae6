using System.Collections.Generic;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// Holds the last answers of the bank feeds widgets (status connection, refresh connection) until the
    /// host has read them and clears them.
    /// </summary>
    public class BankFeedsWidgetResponseManager
    {
        public const string StatusConnection = "StatusConnection";
        public const string RefreshConnection = "RefreshConnection";

        private static readonly BankFeedsWidgetResponseManager instance = new BankFeedsWidgetResponseManager();

        private readonly Dictionary<string, string> statusCodes = new Dictionary<string, string>();

        private BankFeedsWidgetResponseManager()
        {
        }

        public static BankFeedsWidgetResponseManager GetInstance
        {
            get { return instance; }
        }

        /// <summary>Kept when a widget answers: its status code ("0" is success).</summary>
        public void SetWidgetResponse(string widget, string statusCode)
        {
            lock (statusCodes)
            {
                statusCodes[widget] = statusCode;
            }
        }

        public bool HasStatusConnectionResponse()
        {
            lock (statusCodes)
            {
                return statusCodes.ContainsKey(StatusConnection);
            }
        }

        /// <summary>The refresh widget's status code, or null when it has not answered.</summary>
        public string GetRefreshConnectionStatusCode()
        {
            lock (statusCodes)
            {
                string code;
                return statusCodes.TryGetValue(RefreshConnection, out code) ? code : null;
            }
        }

        public void ClearAllWidgetResponse()
        {
            lock (statusCodes)
            {
                statusCodes.Clear();
            }
        }
    }
}
