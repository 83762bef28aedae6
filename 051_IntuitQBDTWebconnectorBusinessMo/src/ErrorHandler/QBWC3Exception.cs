using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.ErrorHandler
{
    /// <summary>
    /// Exception class for QBWC3 specific exceptions
    /// </summary>
    class QBWC3Exception : Exception
    {
        public int Key { get; private set; }

        /// <summary>
        /// Constructor for QBWC3Exception class
        /// </summary>
        /// <param name="key">error to be thrown</param>
        public QBWC3Exception(int key)
            : base(ErrorMessageHandler.GetErrorMessage(key))
        {
            // Keeps the numeric code, because the message alone is empty for codes that have no
            // entry.
            Key = key;
        }
    }
}
