/*
 * Carries a round-off lookup result: the filters it applies to, the account name and the amount.
 * As a struct it is copied on assignment, so setting a property on a copy leaves the original
 * unchanged. UpdateCellRoundoffBalance returns empty filters, an empty name and zero when a cell
 * has no override.
 */
using Fsd.Common.QBAccess;

namespace StatementModel
{
    internal struct RoundOffInfo
    {
        private Filters _columnFilters;
        private string _roundoffAccount;
        private double _roundOffValue;

        public RoundOffInfo(Filters columnFilters, string roundoffAccount, double roundoffValue)
        {
            _columnFilters = columnFilters;
            _roundoffAccount = roundoffAccount;
            _roundOffValue = roundoffValue;
        }

        public Filters ColumnFilters
        {
            get { return _columnFilters; }
            set { _columnFilters = value; }
        }

        public string RoundoffAccount
        {
            get { return _roundoffAccount; }
            set { _roundoffAccount = value; }
        }

        public double RoundOffValue
        {
            get { return _roundOffValue; }
            set { _roundOffValue = value; }
        }
    }
}
