namespace TaskQueue
{
    /// <summary>
    /// What the host tells the task queue about the payments sign-in: the payments tasks (download, rebill eligibility,
    /// instant funding) call the payments services and wait in the queue until the user's sign-in is there.
    /// </summary>
    public static class TQAPI
    {
        private static volatile bool paymentsLoginAvailable;
        private static volatile bool paymentsAuthTokenAvailable;

        /// <summary>True when the payments tasks can run: the user signed in to payments, or the host holds a payments token.</summary>
        public static bool IsPaymentsAuthAvailable
        {
            get { return paymentsLoginAvailable || paymentsAuthTokenAvailable; }
        }

        /// <summary>The user signed in to payments: the queue runs the waiting payments tasks now.</summary>
        public static void SetPaymentsLoginAvailable()
        {
            paymentsLoginAvailable = true;
            PTQManager.GetPTQManagerInstance().NotifyQMTToWakeUp();
        }

        /// <summary>The host got (true) or dropped (false) the payments token; with a token the queue runs the waiting payments tasks now.</summary>
        public static void SetPaymentsAuthTokenAvailable(bool isAvailable)
        {
            paymentsAuthTokenAvailable = isAvailable;
            if (isAvailable)
            {
                PTQManager.GetPTQManagerInstance().NotifyQMTToWakeUp();
            }
        }
    }
}
