/*
 * Holds the text, title, icon and buttons of the confirmation box shown before a host window
 * closes, plus a canClose flag. The JSON constructor overrides these defaults with any Message,
 * Title, Icon, Button and CanClose values in the payload, and logs a warning when the payload
 * cannot be read. DisplayMessageGetCanCloseVal then shows the box and reports whether the user
 * agreed.
 */
using System;
using System.Windows.Forms;
using BrowserCore.Interfaces;
using Newtonsoft.Json;

namespace FenriVex.Browser.Utils
{
    public class HostWindowClose
    {
        public string message = "You've unsaved changes. Do you want to save them before you proceed?";

        public string title = "Unsaved changes";

        public MessageBoxIcon icon;

        public MessageBoxButtons button = MessageBoxButtons.YesNo;
        /// <summary>
        /// Defaults to true and is reset to true when parsing fails; this class only stores it for
        /// callers to read.
        /// </summary>
        public bool canClose = true;

        private IBrowserLogger _browserLogger;

        public HostWindowClose()
        {
        }

        public HostWindowClose(
            string canCloseJson, IBrowserLogger browserLogger)
        {
            this._browserLogger = browserLogger;
            ParseCanCloseJson(canCloseJson);
        }

        public bool DisplayMessageGetCanCloseVal()
        {
            // With Button2 as the default, Enter picks No on the default YesNo buttons; only Yes
            // or OK counts as consent.
            var result = MessageBox.Show(
                message, title, button, icon, MessageBoxDefaultButton.Button2);
            return result == DialogResult.Yes ||
                result == DialogResult.OK;
        }

        private bool ParseCanCloseJson(string canCloseJson)
        {
            bool bRet = true;
            try
            {
                // Malformed JSON throws into the catch, while properties missing from a JSON
                // object read as null and so keep their defaults.
                dynamic canCloseDynObj = JsonConvert.DeserializeObject(canCloseJson);
                string msg = canCloseDynObj.Message;
                this.message =
                    string.IsNullOrEmpty(msg) ? this.message : msg;
                if (canCloseDynObj.CanClose != null)
                {
                    // A value that cannot convert to bool, such as a string, throws here; fields
                    // assigned before this point keep their new values.
                    this.canClose = canCloseDynObj.CanClose;
                }
                string newtitle = canCloseDynObj.Title;
                this.title =
                    string.IsNullOrEmpty(newtitle) ? this.title : newtitle;
                msg = canCloseDynObj.Icon;
                // Unlike message and title, icon and button are always replaced, so a missing or
                // unknown name resets them to None and YesNo.
                this.icon = GetMessageIcon(msg);
                msg = canCloseDynObj.Button;
                this.button = GetMessageButton(msg);
            }
            catch (Exception e)
            {
                if (this._browserLogger != null)
                {
                    this._browserLogger.Warning("Close message response json is not proper from plugin.. " + e.Message);
                }
                bRet = false;
                canClose = true;
            }

            return bRet;
        }

        private MessageBoxIcon GetMessageIcon(string iconType)
        {
            MessageBoxIcon messageBoxIcon = MessageBoxIcon.None;
            if (!string.IsNullOrEmpty(iconType))
            {
                // Matching ignores case, so "warning" parses to Warning.
                messageBoxIcon =
                    Enum.TryParse(iconType, ignoreCase: true, out messageBoxIcon)
                    ? messageBoxIcon : MessageBoxIcon.None;
            }

            return messageBoxIcon;
        }

        private MessageBoxButtons GetMessageButton(string buttonType)
        {
            MessageBoxButtons messageBoxButton = MessageBoxButtons.YesNo;
            if (!string.IsNullOrEmpty(buttonType))
            {
                messageBoxButton =
                    Enum.TryParse(buttonType, ignoreCase: true, out messageBoxButton)
                    ? messageBoxButton : MessageBoxButtons.YesNo;
            }

            return messageBoxButton;
        }
    }
}
