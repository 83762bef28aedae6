/*
 * Drives ComboBoxQB on a shown form, with the HostData lists bound through OLBUIUtility. Typing
 * quick-fills the first match and selects the part that was not typed. Leaving with text that
 * matches nothing runs the add-new handler.
 */
using System.Data;
using System.Windows.Forms;
using PelbeTec;
using Xunit;

namespace Tests.PelbeTecTests
{
    public class ComboBoxQBTests
    {
        [Fact]
        public void TypingQuickFillsAndAnUnknownNameRunsAddNew()
        {
            ComboBoxQB cb = new ComboBoxQB();
            TextBox other = new TextBox();
            using (Form form = HostData.Host(cb, other))
            {
                OLBUIUtility.InitializeComboBox(HostData.Names().DefaultView, cb);
                string strAddNewText = null;
                // The handler keeps the text the user typed, so the test can check what add-new
                // received.
                cb.SetAddNewHandler(c => strAddNewText = c.GetUserTypedTextForAddNew(), new ComboBoxUserData());

                cb.Focus();
                HostData.Pump();
                cb.Text = "Cha";
                HostData.Pump();
                Assert.Equal("Charlie Brown", cb.Text);
                // "Charlie Brown" has 13 characters: the 3 typed stay, and the other 10 are
                // selected.
                Assert.Equal(3, cb.SelectionStart);
                Assert.Equal(10, cb.SelectionLength);

                cb.Text = "Zed";
                // Moving focus away with an unknown name is what runs add-new.
                other.Focus();
                HostData.Pump();
                Assert.Equal("Zed", strAddNewText);
                Assert.True(cb.IsAddNewInProgress());
            }
        }
            [Fact]
        public void AccountNumbersAndNamesWithoutNumbersMatch()
        {
            ComboBoxQB cb = new ComboBoxQB();
            using (Form form = HostData.Host(cb))
            {
                OLBUIUtility.InitializeComboBox(HostData.Accounts().DefaultView, cb);
                // The preference delegate answers true only for ShowAccountNumber, so accounts are
                // listed with their numbers.
                cb.SetDelegateGetPreference(name => name == "ShowAccountNumber");
                cb.Focus();
                HostData.Pump();

                cb.Text = "11";
                Assert.Equal("1100 · Savings", cb.Text);
                Assert.Equal(2, cb.SelectionStart);

                // typed without its number, the name is found after the number separator
                cb.Text = string.Empty;
                cb.Text = "Visa";
                Assert.Equal("2100 · Visa", cb.Text);
                // The match comes from the index segment after " · "; the selection starts at 11,
                // the full length of "2100 · Visa", so nothing is left selected.
                Assert.Equal(11, cb.SelectionStart);
            }
        }
    }
}
