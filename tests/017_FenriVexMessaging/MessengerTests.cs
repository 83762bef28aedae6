/*
 * Runs end-to-end checks of two messenger users against each other. Each test's constructor opens
 * an admin desk and a non-admin desk, and Dispose stops both. Most tests first wait until one side
 * lists the other as online, then act through one desk's window or host side and poll the other
 * desk for the result.
 */
using System;
using System.Linq;
using Intuit.SYBEVAN.DataHelper.QBMessaging;
using Xunit;

namespace Tests.MessengerProgram
{
    /// <summary>
    /// Two users of one company file, each with the messenger's MainForm (and the host's part) in a domain of its own.
    /// </summary>
    public class MessengerTests : IDisposable
    {
        /// <summary>
        /// Computed once when the class loads, so every test in a run uses the same six-character
        /// suffix and the user names differ from one run to the next.
        /// </summary>
        private static readonly string Run = Guid.NewGuid().ToString("N").Substring(0, 6);
        private readonly string alice = "alice" + Run, bob = "bob" + Run;
        private readonly Desk aliceDesk, bobDesk;

        /// <summary>
        /// Each test gets a fresh pair of desks, since a new instance is built per test.
        /// </summary>
        public MessengerTests()
        {
            aliceDesk = Desk.Open(alice, true);
            bobDesk = Desk.Open(bob, false);
        }

        // The domains stay loaded: Mono 6.8 aborts in Npgsql's type handlers once one has been unloaded.
        public void Dispose()
        {
            bobDesk.Stop();
            aliceDesk.Stop();
        }

        /// <summary>
        /// Polls up to 100 times at 100 ms, about ten seconds, and returns the line or null, so a
        /// failing Assert.Equal shows null.
        /// </summary>
        private static string Eventually(Func<string[]> users, string line)
        {
            for (int i = 0; i < 100 && !users().Contains(line); i++)
                System.Threading.Thread.Sleep(100);
            return users().FirstOrDefault(u => u == line);
        }

        [Fact]
        public void BothUsersAreListedWithTheirStatusAndAStatusChangeShowsOnTheOtherSide()
        {
            // Each side must see the other online before the status change is made.
            Assert.Equal(alice + "  -  Online", Eventually(bobDesk.Users, alice + "  -  Online"));
            Assert.Equal(bob + "  -  Online", Eventually(aliceDesk.Users, bob + "  -  Online"));

            // Clicks alice's Away menu item; only bob's list shows the result.
            aliceDesk.Click("awayToolStripMenuItem_Click");

            Assert.Equal(alice + "  -  Away", Eventually(bobDesk.Users, alice + "  -  Away"));
        }

        [Fact]
        public void DoubleClickTypeAndSendShowsTheTextInTheOtherUsersConversation()
        {
            Eventually(aliceDesk.Users, bob + "  -  Online");
            aliceDesk.DoubleClickUser(bob);
            aliceDesk.TypeAndSend(bob, "the invoices are in, Bob");

            Assert.Contains("the invoices are in, Bob", bobDesk.ChatShowing(alice, "the invoices are in, Bob"));
            // The sender's own conversation marks its lines as "Me [".
            Assert.Contains("Me [", aliceDesk.ChatShowing(bob, "the invoices are in, Bob"));
        }

        [Fact]
        public void BroadcastReachesTheChosenUser()
        {
            Eventually(aliceDesk.Users, bob + "  -  Online");
            aliceDesk.Broadcast(bob, "closing the books at five");

            // On the receiving side the line is headed by the sender's name.
            Assert.Contains(alice + " [", bobDesk.ChatShowing(alice, "closing the books at five"));
        }

        [Fact]
        public void TheAdminsCloseRequestStartsTheCountdownForTheOtherUserAndTellsItsHost()
        {
            Eventually(aliceDesk.Users, bob + "  -  Online");

            // The host asks alice's messenger to send the close request: 10 minutes away, 75 to log out, from the admin.
            aliceDesk.PostFromHost(QBInterAppCmds.ActionsFromQB.QBMsgCloseCompanyFileAfterSave, "10~75~1~");

            // Bob's host is handed alice's name and the ten minutes.
            Assert.Equal(alice + "~10", bobDesk.HostReceived());
            // With 75 minutes to log out, the first tick shows 74 and some seconds.
            Assert.StartsWith("74:", bobDesk.Countdown(alice));
            // An hour or more left is not the end of the countdown.
            Assert.Equal("60:00 running", bobDesk.CountdownWith(alice, TimeSpan.FromHours(1)));
            // No time left stops the countdown.
            Assert.Equal("00:00 stopped", bobDesk.CountdownWith(alice, TimeSpan.Zero));
        }

        [Fact]
        public void TheAdminsCancelStopsTheOtherUsersCountdown()
        {
            Eventually(aliceDesk.Users, bob + "  -  Online");
            aliceDesk.PostFromHost(QBInterAppCmds.ActionsFromQB.QBMsgCloseCompanyFileAfterSave, "10~75~1~");
            Assert.Equal(alice + "~10", bobDesk.HostReceived());
            Assert.StartsWith("74:", bobDesk.Countdown(alice));

            // The cancel from alice stops bob's timer.
            Assert.False(bobDesk.CountdownRunsAfterCancelFrom(alice));
        }

        [Fact]
        public void TheCloseNoticeHoldsTheUsersEscapeButNotAnApplicationExit()
        {
            Eventually(aliceDesk.Users, bob + "  -  Online");
            // 10 minutes away and no time to log out: the notice stays until the admin cancels it.
            aliceDesk.PostFromHost(QBInterAppCmds.ActionsFromQB.QBMsgCloseCompanyFileAfterSave, "10~0~1~");
            Assert.Equal(alice + "~10", bobDesk.HostReceived());

            // Escape does not close the notice in bob's conversation.
            Assert.True(bobDesk.ChatStaysOpenOnEscape(alice));
            // An application exit is still not refused.
            Assert.True(bobDesk.EndsOnApplicationExit());
        }

        [Fact]
        public void TheHostsOpenMessagingUIMessageOpensAChatWithItsText()
        {
            Eventually(aliceDesk.Users, bob + "  -  Online");
            var request = new QBAppUserTextMsg { Users = new[] { bob }, Message = "please log out for a minute" };

            // The serialized request goes to alice's own messenger through the host's channel.
            aliceDesk.PostFromHost(QBInterAppCmds.ActionsFromQB.QBMsgOpenMessagingUI, request.ToXMLString());

            // The text lands in the message box of alice's conversation with bob.
            Assert.Equal("please log out for a minute", aliceDesk.TextInMessageBox(bob));
        }
    }
}
