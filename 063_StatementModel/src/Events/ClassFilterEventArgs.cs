/*
 * Event data carrying a column's class filter names; the statement's handler treats a null or
 * empty filter as no class selection.
 */
using System;
using Fsd.Common.QBAccess;

namespace StatementModel.Events
{
    public class ClassFilterEventArgs : EventArgs
    {
        FilterNamesCollection _classFilter;

        public FilterNamesCollection ClassFilter
        {
            get { return _classFilter; }
        }

        public ClassFilterEventArgs(FilterNamesCollection classFilter)
        {
            _classFilter = classFilter;
        }
    }
}
