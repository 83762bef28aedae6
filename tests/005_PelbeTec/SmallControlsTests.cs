/*
 * Covers three small pieces: ListOfControls tab order, DatePickerQB key shortcuts, and
 * InteractiveColorBarViewModel widths, totals and click callbacks. The protected key handler is
 * reached through a subclass. The click callback goes to a small IColorBarContainer that records
 * what it receives.
 */
using System;
using System.Windows.Forms;
using PelbeTec;
using PelbeTec.WPF.ViewModel;
using Xunit;

namespace Tests.PelbeTecTests
{
    public class SmallControlsTests
    {
        [Fact]
        public void TabOrderSkipsControlsWithoutTabStopAndWraps()
        {
            Button a = new Button(), b = new Button(), c = new Button(), outside = new Button();
            IListOfControls list = new ListOfControls();
            list.Add(a);
            // b is added with false, so GetNext and GetPrevious skip it, and a and c alternate in
            // both directions.
            list.Add(b, false);
            list.Add(c);

            Assert.Same(c, list.GetNext(a));
            Assert.Same(a, list.GetNext(c));
            Assert.Same(c, list.GetPrevious(a));
            // an unlisted control continues from the last control handed out
            Assert.Same(a, list.GetNext(outside));
        }

        private class KeyedPicker : DatePickerQB
        {
            public void Press(char c)
            {
                OnKeyPress(new KeyPressEventArgs(c));
            }
        }

        [Fact]
        public void DatePickerPlusMinusAndJumpKeys()
        {
            KeyedPicker picker = new KeyedPicker();
            // The start value has a time of day but the expected values have none, so the
            // shortcuts drop the time. 2024 is a leap year, so '+' from 28 February gives the
            // 29th.
            picker.Value = new DateTime(2024, 2, 28, 15, 30, 0);
            picker.Press('+');
            Assert.Equal(new DateTime(2024, 2, 29), picker.Value);
            // Two presses of '-' from 29 February give the 27th.
            picker.Press('-');
            picker.Press('-');
            Assert.Equal(new DateTime(2024, 2, 27), picker.Value);
            picker.Press('h');   // end of month
            Assert.Equal(new DateTime(2024, 2, 29), picker.Value);
            picker.Press('Y');   // start of year
            Assert.Equal(new DateTime(2024, 1, 1), picker.Value);
        }

        private class Container : IColorBarContainer
        {
            public string Clicked = "";

            public void OnBarClicked(BarTypes clickedItem)
            {
                // Appends each bar's name, so the test can check the order and that no click
                // arrives after unregistering.
                Clicked += clickedItem + " ";
            }
        }

        [Fact]
        public void ColorBarWidthsFollowTheCountsAndClicksReachTheContainer()
        {
            InteractiveColorBarViewModel vm = new InteractiveColorBarViewModel();
            vm.TxnCntUnmatched = 1;
            vm.TxnCntRuleAppld = 9;
            vm.TxnCntAutoMatchd = 30;
            vm.TxnCntManAdded = 60;

            Assert.Equal("90", vm.WidthUnmatchedAndRuleAppld);
            // The * suffix is a proportional width, and ToString makes the expected text use the
            // current culture's decimal separator.
            Assert.Equal((0.9).ToString() + "*", vm.WidthRuleAppld);
            Assert.Equal("44", vm.WidthUnmatched);
            Assert.Equal((0.6).ToString() + "*", vm.WidthManAdded);
            Assert.Equal("10", vm.WidthSeparator);
            Assert.Equal("UNM.", vm.TxnCntTotalToReviewLabel);

            int nForBank = -1;
            vm.IsTotalTxnCountEventSubscribed = true;
            // The flag is set before subscribing, and the count reported is 40, which is 1 + 9 +
            // 30; the 60 manually added are not included.
            vm.SetTotalTransactionCount += n => nForBank = n;
            vm.UpdateTotalCount();
            Assert.Equal(40, nForBank);

            Container container = new Container();
            vm.RegisterCallbackInterface(container);
            vm.LaunchRuleAppliedCommand.Execute(null);
            vm.LaunchManuallyAddedCommand.Execute(null);
            vm.UnRegisterCallbackInterface(container);
            vm.LaunchUnmatchedCommand.Execute(null);
            // Unregistering stops delivery, so the unmatched command records nothing. The
            // rule-applied command reports Renamed and the manually added command reports
            // Reviewed.
            Assert.Equal("Renamed Reviewed ", container.Clicked);
        }
    }
}
