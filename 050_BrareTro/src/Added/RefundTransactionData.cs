// The EMV refund's transaction data and the Invoice Intuit window manager that the features bridge (040) uses and 050 lacks. Declaration only so far;
// the members 040 sets and reads come next.
namespace BrareTro
{
    public class RefundTransactionData
    {
    }
}

namespace BrareTro.InvoiceIntuit
{
    public class InvoiceIntuitMgr
    {
    }
}
