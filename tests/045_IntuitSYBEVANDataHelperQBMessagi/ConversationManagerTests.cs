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
            using (var host = new Host("Alice"))
            {
                host.WriteLaunchSettings(true, 1);
                using (var alice = new Messenger("Alice"))
                {
                    alice.User.Launch(Host.MajorVersion);

                    Assert.Equal("Alice", alice.User.Name);
                    Assert.True(alice.User.IsAdmin);
                    Assert.True(alice.User.HasPermission(1));
                    using (var memory = Host.Memory())
                    {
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
                memory.SetDataAsString("");
            }
            using (var alice = new Messenger("Alice"))
            {
                var e = Assert.Throws<InvalidOperationException>(() => alice.User.Launch(Host.MajorVersion));
                Assert.Contains("Unable to open shared memory", e.Message);
            }
        }

        [Fact]
        public void EnterQBChatRoomConnectsAndListsTheUsers()
        {
            using (var bobHost = new Host("Bob"))
            using (var bob = Messenger.Entered(bobHost, "Bob"))
            using (var aliceHost = new Host("Alice"))
            using (var alice = Messenger.Entered(aliceHost, "Alice"))
            {
                Assert.Contains("Bob#" + bob.User.Id, alice.User.Users());
                Assert.Equal("entered Alice", bob.User.Heard("entered"));
            }
        }

        [Fact]
        public void EnterQBChatRoomFailsWhenTheHostsConnectionIsNotFound()
        {
            using (var host = new Host("Alice", openOwnConnection: false))
            {
                host.WriteLaunchSettings(false, 0);
                using (var alice = new Messenger("Alice"))
                {
                    alice.User.Launch(Host.MajorVersion);

                    Assert.Throws<InvalidOperationException>(() => alice.User.Enter());
                }
            }
        }

        [Fact]
        public void SendMessageReachesTheOtherUsersTextReceived()
        {
            using (var bobHost = new Host("Bob"))
            using (var bob = Messenger.Entered(bobHost, "Bob"))
            using (var aliceHost = new Host("Alice"))
            using (var alice = Messenger.Entered(aliceHost, "Alice"))
            {
                alice.User.Send("Bob", "it's in C:\\Data, Bob");

                Assert.Equal("text Alice: it's in C:\\Data, Bob", bob.User.Heard("text"));
            }
        }

        [Fact]
        public void ChangeUserStatusReachesTheOtherUsersUserStatusChanged()
        {
            using (var bobHost = new Host("Bob"))
            using (var bob = Messenger.Entered(bobHost, "Bob"))
            using (var aliceHost = new Host("Alice"))
            using (var alice = Messenger.Entered(aliceHost, "Alice"))
            {
                alice.User.ChangeStatus(UserStatus.Status.Away);

                Assert.Equal("status Alice Away", bob.User.Heard("status Alice"));
            }
        }

        [Fact]
        public void LeaveQBChatRoomSendsTheLeavingNotice()
        {
            using (var bobHost = new Host("Bob"))
            using (var bob = Messenger.Entered(bobHost, "Bob"))
            using (var aliceHost = new Host("Alice"))
            using (var alice = Messenger.Entered(aliceHost, "Alice"))
            {
                Assert.Equal("entered Alice", bob.User.Heard("entered"));

                alice.User.Leave();

                Assert.Equal("left Alice", bob.User.Heard("left"));
            }
        }
    }
}
