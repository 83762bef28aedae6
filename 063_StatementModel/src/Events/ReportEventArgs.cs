/*
 * Event data with one read-only flag, set at construction, that tells handlers whether a refresh
 * is needed.
 */
using System;

namespace StatementModel.Events
{
    public class ReportEventArgs : EventArgs
    {
        bool _needsRefresh;

        public bool NeedsRefresh
        {
            get { return _needsRefresh; }
        }

        public ReportEventArgs(bool needRefresh)
        {
            _needsRefresh = needRefresh;
        }
    }
}
