// Stands in for the transaction reminder windows (TxnReminder) (namespace TxnReminder.UI): a plain stand-in for the
// product's screen/service assembly that the features bridge (040) drives. No window opens: each call is recorded in
// ScreenCalls.log and the prompts answer 0, as a dialog closed without a choice.
namespace TxnReminder.UI
{
    public static class LaunchTxnReminderSetupWindow
    {
        /// <summary>The "send reminder" prompt; the button chosen, 0 when closed.</summary>
        public static int ShowSendReminderPromptDialog()
        {
            ScreenCalls.Record("LaunchTxnReminderSetupWindow.ShowSendReminderPromptDialog");
            return 0;
        }

        /// <summary>The customer e-mail error prompt of "send now"; the button chosen, 0 when closed.</summary>
        public static int ShowSendNowCustomerEmailErrorPromptDialog()
        {
            ScreenCalls.Record("LaunchTxnReminderSetupWindow.ShowSendNowCustomerEmailErrorPromptDialog");
            return 0;
        }

        public static void LaunchManageEmailList()
        {
            ScreenCalls.Record("LaunchTxnReminderSetupWindow.LaunchManageEmailList");
        }

        /// <summary>The first-time set-up screen of reminders; 0 when closed without setting them up.</summary>
        public static int LaunchSetupRemindersFTUScreen()
        {
            ScreenCalls.Record("LaunchTxnReminderSetupWindow.LaunchSetupRemindersFTUScreen");
            return 0;
        }
    }
}
