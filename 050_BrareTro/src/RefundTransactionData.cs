// The EMV refund's transaction data that the features bridge (040) hands the refund window and reads back, and the
// window manager of "Invoice with Intuit" (the e-invoicing page; its URL is a setting, as the e-invoice service's).
using System;
using System.Windows;
using System.Windows.Controls;
using ManagedCommon.Utils.Tracing;

namespace BrareTro
{
    /// <summary>What the refund window read from the card: the reader's card data (JSON, as EmvProcessor.CardData) and the masked number.</summary>
    public class RefundTransactionData
    {
        public string CardData { get; set; } = string.Empty;

        public string MaskedCardNumber { get; set; } = string.Empty;
    }
}

namespace BrareTro.InvoiceIntuit
{
    /// <summary>
    /// Shows the "Invoice with Intuit" page in a window over the host's main window. The page's URL is the environment
    /// variable INVOICE_INTUIT_URL, else the config engine's QBDT_EINVOICE/InvoiceIntuitURL; without one nothing opens.
    /// </summary>
    public class InvoiceIntuitMgr
    {
        private const string CSE_KEY = "INVOICE_INTUIT_URL";
        private const string DCE_GROUP_KEY = "QBDT_EINVOICE";
        private const string DCE_KEY = "InvoiceIntuitURL";

        private static readonly InvoiceIntuitMgr instance = new InvoiceIntuitMgr();

        public static InvoiceIntuitMgr Instance
        {
            get { return instance; }
        }

        public void ShowInvoiceIntuitWindow()
        {
            string url = URLHelper.GetWebURL(CSE_KEY, DCE_GROUP_KEY, DCE_KEY);
            if (url == null)
            {
                TraceMessage.Error("InvoiceIntuit: no URL configured (" + CSE_KEY + ", " + DCE_GROUP_KEY + "/" + DCE_KEY + ")");
                return;
            }
            var browser = new WebBrowser();
            var window = new Window { Title = "Invoice with Intuit", Width = 800, Height = 650, Content = browser };
            new System.Windows.Interop.WindowInteropHelper(window).Owner = new ProxyToQB().GetQBMainWindow();
            browser.Navigate(new Uri(url));
            window.ShowDialog();
        }
    }
}
