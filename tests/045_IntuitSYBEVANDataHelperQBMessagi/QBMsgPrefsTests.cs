/*
 * Checks that the messenger stores a user's message-notification preference on the host: it starts
 * on, one session turns it off, and the next session for that user reads it as off.
 */
using System;
using Xunit;

namespace Tests.QBMessenger
{
    public class QBMsgPrefsTests
    {
        [Fact]
        public void QBMsgPrefsStoresAndReadsTheUsersPreferences()
        {
            // The GUID suffix gives each run a user with no stored preference, so the first read
            // sees the default.
            string user = "Pat" + Guid.NewGuid().ToString("N");
            using (var host = new Host(user))
            {
                using (var first = Messenger.Entered(host, user))
                {
                    Assert.True(first.User.ShowMsgNotifications);
                    first.User.ShowMsgNotifications = false;
                }
                using (var second = Messenger.Entered(host, user))
                {
                    Assert.False(second.User.ShowMsgNotifications);
                }
            }
        }
    }
}
