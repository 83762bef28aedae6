/*
 * Shares one static refund transaction record across the process; it is null until set.
 */
using BrareTro;

public static class EMVGlobals
{
    public static RefundTransactionData refundData = null;
}; // EMV Globals
