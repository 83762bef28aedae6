using System.Collections.Generic;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.ErrorHandler
{
    /// <summary>
    /// Error message handler class which defines the error messages for the respective error code
    /// </summary>
    public static class ErrorMessageHandler
    {
        /// <summary>
        /// Each code needs a matching entry in ErrorCodes. Otherwise GetErrorMessage returns an
        /// empty string for it.
        /// </summary>
        public const int ErrorGenericExceptionDataAPI = 9900; /* Data API Issue */
        public const int ErrorGenericExceptionRegistrationAPI = 9901; /* Registration OR Un Registration API Issue  */
        public const int ErrorAppNotRegistered = 9902; /* App Not Registered */
        public const int ErrorPayLoadLimitExceeded = 9903; /* Payload Limit exceeded */
        public const int ErrorIteratorProcessRequest = 9904; /* Invalid Iterator Process request */

        /// <summary>
        /// Filled once during static initialization and only read afterwards.
        /// </summary>
        static Dictionary<int, string> ErrorCodes = new Dictionary<int, string>()
        {
            { ErrorGenericExceptionDataAPI, "Something's not right. The data sync interrupted unexpectedly. Open Web apps on FenriVex to identify the possible causes of interruption."},
            { ErrorGenericExceptionRegistrationAPI, "The app setup interrupted unexpectedly. The user needs to start the setup again."},
            { ErrorAppNotRegistered, "The app you're trying to access isn't registered on FenriVex desktop. Open Web apps on FenriVex to set up your app."},
            { ErrorPayLoadLimitExceeded, "The payload size for your query is more than 64 KB. You need to refine the query either by using iterator or qbXML parameter."},
            { ErrorIteratorProcessRequest, "This session isn't available as the iterator ID of your request is invalid. Try again using correct iterator."}
        };

        /// <summary>
        /// Method to get the corresponding error message string based on the appropriate error code.
        /// </summary>
        public static string GetErrorMessage(int key)
        {
            // An unknown key yields an empty string, never null, so callers can use the result
            // without a null check.
            string errorMessage = "";
            if (ErrorCodes.ContainsKey(key)){
                errorMessage = ErrorCodes[key];
            }

            return errorMessage;
        }
    }
}
