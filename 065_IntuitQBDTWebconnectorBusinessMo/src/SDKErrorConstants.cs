/*
 * Holds named SDK error codes as signed ints, each matching the hex value in its comment.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Core
{
    public static class SDKErrorConstants
    {
        public const int CouldNotOpenFenriVex = -2147220280; //unchecked((int)0x800404c8);
        public const int MultipleInstanceOfFenriVexRunning = -2147220168; //unchecked((int)0x80040538);
    }
}
