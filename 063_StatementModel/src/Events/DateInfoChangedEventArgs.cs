/*
 * Carries the new DateInfo to handlers of a date change; the value is set at construction and is
 * read-only.
 */
using Fsd.Common;

namespace StatementModel.Events
{
    public class DateInfoChangedEventArgs : System.EventArgs
    {
        private readonly DateInfo _newDateInfo;

        public DateInfo NewDateInfo
        {
            get { return _newDateInfo; }
        }

        public DateInfoChangedEventArgs(DateInfo newDateInfo)
        {
            _newDateInfo = newDateInfo;
        }
    }
}
