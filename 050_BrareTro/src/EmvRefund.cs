// The EMV refund window the features bridge (040) shows: it reads the card to refund to on the reader (050's
// EmvProcessor, as a sale does) for the amount given, shows the reader's progress, and puts what it read into the
// refund data (card data and masked number), then closes. Closed before a card was read, it cancels the card check.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Bbpos.BBDevice.ClassicDesktop;

namespace BrareTro
{
    public class EmvRefund : Window
    {
        private const string ListenerName = "EmvRefund";

        private readonly string amount;
        private readonly RefundTransactionData refundData;
        private readonly TextBlock statusText = new TextBlock { Margin = new Thickness(12), TextWrapping = TextWrapping.Wrap };
        private bool cardRead;

        public EmvRefund(string amount, RefundTransactionData refundData)
        {
            this.amount = amount;
            this.refundData = refundData;
            Title = "Refund " + amount;
            Width = 360;
            Height = 200;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var cancel = new Button { Content = "Cancel", IsCancel = true, Margin = new Thickness(12), HorizontalAlignment = HorizontalAlignment.Right };
            cancel.Click += (s, e) => Close();
            var panel = new DockPanel();
            DockPanel.SetDock(cancel, Dock.Bottom);
            panel.Children.Add(cancel);
            panel.Children.Add(statusText);
            Content = panel;
            Indicator = EmvRefundTransactionIndicatorImage.BeginEmvTransaction;
            Loaded += (s, e) => Start();
            Closed += (s, e) => Finish();
        }

        /// <summary>Where the refund stands on the reader (the image the window shows).</summary>
        public EmvRefundTransactionIndicatorImage Indicator { get; private set; }

        private void ShowIndicator(EmvRefundTransactionIndicatorImage indicator)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Indicator = indicator;
                statusText.Text = indicator.ToString();
            }));
        }

        private void Start()
        {
            EmvProcessor processor = EmvProcessor.Instance();
            processor.RegisterCustomEmvEventsListener(ListenerName, new RefundListener(this));
            processor.ConnectUsb();
        }

        private void Finish()
        {
            EmvProcessor processor = EmvProcessor.Instance();
            processor.UnregisterCustomEmvEventsListener(ListenerName);
            if (!cardRead)
            {
                processor.CancelCheckCard();
            }
        }

        /// <summary>Takes what the reader read and closes the window.</summary>
        private void CardRead(string cardData, string maskedCardNumber)
        {
            cardRead = true;
            refundData.CardData = cardData;
            refundData.MaskedCardNumber = maskedCardNumber;
            Dispatcher.BeginInvoke(new Action(() => { DialogResult = true; }));
        }

        /// <summary>The reader's callbacks for this refund.</summary>
        private class RefundListener : EmvEventsListener
        {
            private readonly EmvRefund window;

            public RefundListener(EmvRefund window)
            {
                this.window = window;
            }

            public override void onUsbConnected(EmvOperationType targetEMVOperation)
            {
                EmvProcessor.Instance().InitializeSession();
            }

            public override void onSessionInitialized(EmvOperationType targetEMVOperation)
            {
                window.ShowIndicator(EmvRefundTransactionIndicatorImage.InsertChipCard);
                EmvProcessor.Instance().StartEmv(window.amount);
            }

            public override void onWaitingForCard(CheckCardMode checkCardMode)
            {
                window.ShowIndicator(EmvRefundTransactionIndicatorImage.InsertChipCard);
            }

            /// <summary>A swiped card: the processor builds its card data right after this callback.</summary>
            public override void onReturnCheckCardResult(CheckCardResult checkCardResult, Dictionary<string, string> decodeData)
            {
                if (checkCardResult == CheckCardResult.MSR && decodeData != null && decodeData.Count > 0)
                {
                    string masked;
                    decodeData.TryGetValue("maskedPAN", out masked);
                    window.Dispatcher.BeginInvoke(new Action(() => window.CardRead(EmvProcessor.Instance().CardData, masked ?? string.Empty)));
                }
                else if (checkCardResult == CheckCardResult.INSERTED_CARD)
                {
                    window.ShowIndicator(EmvRefundTransactionIndicatorImage.TransactionInProgress);
                }
                else if (checkCardResult == CheckCardResult.BAD_SWIPE)
                {
                    window.ShowIndicator(EmvRefundTransactionIndicatorImage.CardReadError);
                }
            }

            /// <summary>A chip card: the card data the authorization would carry.</summary>
            public override void onRequestOnlineProcess(string tlv, string cardData, string expiryDate, string cardNumber)
            {
                window.CardRead(cardData, cardNumber);
            }

            public override void onError(Error errorState, string errorMessage, EmvOperationType targetEMVOperation)
            {
                window.ShowIndicator(errorState == Error.Device_BUSY ? EmvRefundTransactionIndicatorImage.DeviceIsBusy : EmvRefundTransactionIndicatorImage.CardReadError);
            }
        }
    }
}
