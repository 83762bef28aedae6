/*
 * Exception that carries either a free-text message or a QBBrowserErrors code; for a code it sets
 * HResult from a severity bit, facility 4 and the code number, and uses the code's Description
 * text as the message.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace FenriVex.Browser.Exceptions
{
    public class QBBrowserException : Exception
    {
        private const UInt32 QBB_ERR_FACILTIY = 4;
        private const UInt32 SEVERITY_ERROR = 0x80000000;

        /// <summary>
        /// Message returns this field in place of the base message, so it is the only message text
        /// callers see.
        /// </summary>
        private string err_msg;

        /// <summary>
        /// This constructor leaves HResult at the base default.
        /// </summary>
        public QBBrowserException(string message)
        {
            err_msg = message;
        }

        public QBBrowserException(QBBrowserErrors error)
        {
            // check whether there is a definition for the specified value.
            if (Enum.IsDefined(typeof(QBBrowserErrors), error))
            {
                // For a value outside the enum neither HResult nor err_msg is set, so Message
                // returns null.
                HResult = MakeHResultFromError(error);
                err_msg = getEnumDescription(error);
            }
        }
        public QBBrowserException(QBBrowserErrors error,string context)
        {
            if (Enum.IsDefined(typeof(QBBrowserErrors), error))
            {
                HResult = MakeHResultFromError(error);
                // The context goes first, e.g. "Load" with HYDRATION_FAILED gives "Load
                // ##QBBrowser- Hydration Failed".
                err_msg = context + " ##" + getEnumDescription(error);
            }
        }

        public enum QBBrowserErrors
        {
            [Description("QBBrowser- Parameter is invalid")]
            PARAM_VALIDATION_FAILED = 11000,
            [Description("QBBrowser- Unable to read Browser Config")]
            UNABLE_TO_READ_BROWSER_CONFIG = 11001,
            [Description("QBBrowser- kill switch is enabled")]
            QBBROWSER_PLATFORM_KILL_SWITCH_ENABLED = 11002,
            [Description("QBBrowser- Either Browser core or browser enginne config is not available")]
            UNABLE_TO_READ_BROWSER_CORE_OR_ENGINE_CONFIG = 11003,
            [Description("QBBrowser- Hydration Failed")]
            HYDRATION_FAILED=11004,
            [Description("QBBrowser- Unable to save auth credential")]
            UNABLE_TO_SAVE_AUTH_CREDENTIALS=11005,
            [Description("QBBrowser- Unable to launch sign in UI")]
            UNABLE_TO_LAUNCH_SIGN_IN=11006,
            [Description("QBBrowser- Browser Param is Missing")]
            BROWSER_PARAM_IS_MISSING=11007,
            [Description("QBBrowser- Browser Param deserialization failed")]
            BROWSER_PARAM_DESERIALIZED_FAILED=11008,
            [Description("QBBrowser- Unable to launch fallback url")]
            UNABLE_TO_LAUNCH_FALLBACKURL=11009
        }

        private int MakeHResultFromError(QBBrowserErrors error)
        {
            return MakeHResult(QBB_ERR_FACILTIY, (UInt32)error);
        }

        private int MakeHResult(UInt32 facility, UInt32 errorNo)
        {
            // Severity takes the top bit, the facility starts at bit 16 and the code sits in the
            // low bits; PARAM_VALIDATION_FAILED (11000 = 0x2AF8) gives 0x80042AF8, which as an int
            // is -2147210504.
            return (int)(SEVERITY_ERROR | (facility << 16) | errorNo);
        }

        public override string Message
        {
            get
            {
                return err_msg;
            }
        }

        private string getEnumDescription(QBBrowserErrors value)
        {
            // Reads the DescriptionAttribute from the enum field whose name matches the value.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes != null && attributes.Any())
            {
                return attributes.First().Description;
            }
            else
            {
                //just return enum if there is no description attribute defined.
                return value.ToString();
            }
        }


    }
}
