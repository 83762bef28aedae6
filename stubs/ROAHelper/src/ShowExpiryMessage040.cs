// Stand-in for ROAHelper's pre-MFA expiry message (the features bridge, 040, Module1.10): the window asking the user to
// verify the sign-in before the tokens expire.
using System.Windows;
using System.Windows.Controls;

namespace ROAHelper.Utils
{
    public static partial class ShowExpiryMessage
    {
        /// <summary>0 when the message is not to be shown; else the window is shown, 1 when the user confirmed, 0 when not.</summary>
        public static int ShowPreMFAScreenForCore(string user, string url, bool isShowPreMfaFlag, int days, string licenseID)
        {
            if (!isShowPreMfaFlag)
            {
                return 0;
            }
            var window = new Window
            {
                Title = user,
                Content = new TextBlock { Text = url, Tag = days },
                SizeToContent = SizeToContent.WidthAndHeight,
            };
            return window.ShowDialog() == true ? 1 : 0;
        }
    }
}
