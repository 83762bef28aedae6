/*
 * Immutable event payload carrying a status message and an UpdateState, plus an extra message and
 * a progress percentage when the four-argument constructor is used.
 */
using System;

namespace QBFD
{
    public class StatusMessageChangeEventArgs : EventArgs
    {
        //holds the displayed message
        private readonly string statusMessage;
        private readonly string extraMessage;
        private readonly UpdateState updateState;
        private readonly int progressPercent;

        /// <summary>
        /// Leaves ExtraMessage null and ProgressPercent at 0.
        /// </summary>
        public StatusMessageChangeEventArgs(UpdateState state, string message)
        {
            statusMessage = message;
            updateState = state;
        }

        /// <summary>
        /// The percentage is stored as given; no range is enforced here.
        /// </summary>
        public StatusMessageChangeEventArgs(UpdateState state, string message, string xMessage, int percent)
        {
            statusMessage = message;
            extraMessage = xMessage;
            updateState = state;
            progressPercent = percent;
        }

        public string Message
        {
            get { return statusMessage; }
        }

        public string ExtraMessage
        {
            get { return extraMessage; }
        }

        public int ProgressPercent
        {
            get { return progressPercent; }
        }

        public UpdateState State 
        {
            get { return updateState; }
        }
    }
}
