/*
 * Tests ConversationManager through Host and Messenger. A Host writes a user's launch settings
 * into shared memory, and a Messenger starts that user's manager in a separate AppDomain. Each
 * two-user test creates the second user's host and messenger first. It then enters the first user,
 * so the second user hears what the first one does. Heard takes events in arrival order and drops
 * the ones that do not match.
 */
using System;
using Intuit.SYBEVAN.DataHelper.QBMessaging;
using Xunit;

namespace Tests.QBMessenger
{
    public class ConversationManagerTests
    {
        [Fact]
        public void NewConversationManagerReadsTheLaunchSettingsFromSharedMemory()
        {
            using (var host = new Host(Host.Alice))
            {
                // The launch settings mark this user as an admin holding permission 1.
                host.WriteLaunchSettings(true, 1);
                using (var alice = new Messenger(Host.Alice))
                {
                    alice.User.Launch(Host.MajorVersion);

                    Assert.Equal(Host.Alice, alice.User.Name);
                    Assert.True(alice.User.IsAdmin);
                    Assert.True(alice.User.HasPermission(1));
                    using (var memory = Host.Memory())
                    {
                        // After the launch, the shared block reads back empty: launching takes the
                        // settings out of shared memory.
                        Assert.Equal("", memory.GetDataAsString(0));
                    }
                }
            }
        }

        [Fact]
        public void NewConversationManagerFailsWithoutLaunchSettings()
        {
            using (var memory = Host.Memory())
            {
                // The block is blanked so that settings left by another test cannot be read.
                memory.SetDataAsString("");
            }
            using (var alice = new Messenger(Host.Alice))
            {
                // Launch reports the manager's failure as an InvalidOperationException that
                // carries the original message.
                var e = Assert.Throws<InvalidOperationException>(() => alice.User.Launch(Host.MajorVersion));
                Assert.Contains("Unable to open shared memory", e.Message);
            }
        }

        [Fact]
        public void EnterQBChatRoomConnectsAndListsTheUsers()
        {
            using (var bobHost = new Host(Host.Bob))
            using (var bob = Messenger.Entered(bobHost, Host.Bob))
            using (var aliceHost = new Host(Host.Alice))
            using (var alice = Messenger.Entered(aliceHost, Host.Alice))
            {
                // The list entry is the name, then '#', then the id, as built by ChatUser.Users.
                Assert.Contains(Host.Bob + "#" + bob.User.Id, alice.User.Users());
                Assert.Equal("entered " + Host.Alice, bob.User.Heard("entered " + Host.Alice));
            }
        }

        [Fact]
        public void EnterQBChatRoomFailsWhenTheHostsConnectionIsNotFound()
        {
            // With no connection of its own, no open connection carries the CON name from the
            // launch settings, so entering the room fails.
            using (var host = new Host(Host.Alice, openOwnConnection: false))
            {
                host.WriteLaunchSettings(false, 0);
                using (var alice = new Messenger(Host.Alice))
                {
                    alice.User.Launch(Host.MajorVersion);

                    Assert.Throws<InvalidOperationException>(() => alice.User.Enter());
                }
            }
        }

        [Fact]
        public void SendMessageReachesTheOtherUsersTextReceived()
        {
            using (var bobHost = new Host(Host.Bob))
            using (var bob = Messenger.Entered(bobHost, Host.Bob))
            using (var aliceHost = new Host(Host.Alice))
            using (var alice = Messenger.Entered(aliceHost, Host.Alice))
            {
                // The apostrophe, backslash and comma check that the text arrives exactly as sent.
                alice.User.Send(Host.Bob, "it's in C:\\Data, Bob");

                Assert.Equal("text " + Host.Alice + ": it's in C:\\Data, Bob", bob.User.Heard("text " + Host.Alice));
            }
        }

        [Fact]
        public void ChangeUserStatusReachesTheOtherUsersUserStatusChanged()
        {
            using (var bobHost = new Host(Host.Bob))
            using (var bob = Messenger.Entered(bobHost, Host.Bob))
            using (var aliceHost = new Host(Host.Alice))
            using (var alice = Messenger.Entered(aliceHost, Host.Alice))
            {
                alice.User.ChangeStatus(UserStatus.Status.Away);

                // The second user reads the new status through the manager's user info, as the
                // text "Away".
                Assert.Equal("status " + Host.Alice + " Away", bob.User.Heard("status " + Host.Alice));
            }
        }

        [Fact]
        public void LeaveQBChatRoomSendsTheLeavingNotice()
        {
            using (var bobHost = new Host(Host.Bob))
            using (var bob = Messenger.Entered(bobHost, Host.Bob))
            using (var aliceHost = new Host(Host.Alice))
            using (var alice = Messenger.Entered(aliceHost, Host.Alice))
            {
                // The entry notice is taken first, because Heard would otherwise drop it while it
                // searched for the leaving notice.
                Assert.Equal("entered " + Host.Alice, bob.User.Heard("entered " + Host.Alice));

                alice.User.Leave();

                Assert.Equal("left " + Host.Alice, bob.User.Heard("left " + Host.Alice));
            }
        }
    }
}
