namespace HomePageInsights.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Linq;
    using HomePageInsights.Model;
    using ManagedCommon.Providers.DataProviders;
    using ManagedCommon.Utils.Tracing;

    /// <summary>
    /// Val holds every value as text. Type tells how it is bound, for example Int for the fiscal
    /// start month.
    /// </summary>
    public class QueryParam
    {
        /// <summary>
        /// Query Param type
        /// </summary>
        public ParamType Type;

        /// <summary>
        /// Query value string
        /// </summary>
        public string Val;

        /// <summary>
        /// Param length
        /// </summary>
        public int Length;
    }

    /// <summary>
    /// Handles query parameters.  All queries thru dashboards need to use this object to query the database.
    /// </summary>
    public class QueryItem
    {
        /// <summary>
        /// Generic constructor.  Default settings should be to ExecQuery.
        /// </summary>
        /// <param name="view"></param>
        public QueryItem(InsightsQueryView view)
        {
            this.QueryView = view;

            // Reset our today, we know in advance we need this
            InsightsRepository.Instance.CheckTodayChange();

            // See if this is an Sp, and if so set set the params accordingly
            switch(this.QueryView)
            {
                case InsightsQueryView.InsightsPnLStoredProc:
                case InsightsQueryView.InsightsExpenseDonutStoredProc:
                case InsightsQueryView.InsightsIncomeExpenseStoredProc:
                case InsightsQueryView.InsightsTopCustomerStoredProc:
                    this.QueryType = InsightsQueryType.ExecSp;
                    // The parameter order is filter, today, fiscal start month. The stored
                    // procedures receive them by position.
                    this.QueryParams = new QueryParam[3];

                    // Doing this goofy turnery due to the allusion of time filters for the Expense Donut carousel, however
                    // it isnt being used due to a flaw in 10.2.04
                    if(this.QueryView == InsightsQueryView.InsightsExpenseDonutStoredProc)
                    {
                        this.QueryParams[0] = new QueryParam { Type = ParamType.String, Val = "This Fiscal Year-to-date" };
                    }
                    else
                    {
                        this.QueryParams[0] = new QueryParam { Type = ParamType.String, Val = "This Month" };// filter by month is the default for the dashboard UI
                    }

                    this.QueryParams[1] = new QueryParam { Type = ParamType.String, Val = InsightsRepository.Instance.Today };
                    this.QueryParams[2] = new QueryParam { Type = ParamType.Int, Val = InsightsRepository.Instance.FiscalStartMonth.ToString() };
                    break;
                case InsightsQueryView.InsightsPYIncomeCompareStoredProc:
                case InsightsQueryView.InsightsPYExpenseComparisonStoredProc:
                    this.QueryType = InsightsQueryType.ExecSp;
                    // The PY comparison procedures take four parameters: two filters, then today
                    // and the fiscal start month.
                    this.QueryParams = new QueryParam[4];

                    this.QueryParams[0] = new QueryParam { Type = ParamType.String, Val = "All" };
                    this.QueryParams[1] = new QueryParam { Type = ParamType.String, Val = "Yearly" };
                    this.QueryParams[2] = new QueryParam { Type = ParamType.String, Val = InsightsRepository.Instance.Today };
                    this.QueryParams[3] = new QueryParam { Type = ParamType.Int, Val = InsightsRepository.Instance.FiscalStartMonth.ToString() };
                    break;
                case InsightsQueryView.InsightsBusinessHealthNetProfitMarginStoredProc:
                case InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc:
                    this.QueryType = InsightsQueryType.ExecSp;
                    this.QueryParams = new QueryParam[3];

                    this.QueryParams[0] = new QueryParam { Type = ParamType.String, Val = "Last Fiscal Year" };
                    this.QueryParams[1] = new QueryParam { Type = ParamType.String, Val = InsightsRepository.Instance.Today };
                    this.QueryParams[2] = new QueryParam { Type = ParamType.Int, Val = InsightsRepository.Instance.FiscalStartMonth.ToString() };
                    break;
                default:
                    // Plain queries get their parameters later from a SetQueryParams overload.
                    this.QueryType = InsightsQueryType.ExecQuery;
                    break;
            }
        }
        
        /// <summary>
        /// In the queryview, We need the Enum from the view
        /// </summary>
        public InsightsQueryView QueryView;

        /// <summary>
        /// Indicates type of query eg. ExecSP, ExecQuery
        /// </summary>
        public InsightsQueryType QueryType;

        /// <summary>
        /// Optional Query Params List for ExecSp queries.
        /// </summary>
        public QueryParam[] QueryParams = null;

        /// <summary>
        /// Derive our value from the Queryview
        /// </summary>
        public string QueryString
        {
            get
            {
                // The string is cached after the first lookup. Stored-procedure views stay empty,
                // so they go through the switch on every call.
                if (_queryString != string.Empty)
                {
                    return _queryString;
                }

                switch(this.QueryView)
                {
                    case InsightsQueryView.InsightsOpenInvoice:
                        _queryString = SqlQueries.InvoiceDataQuery;
                        break;
                    case InsightsQueryView.InsightsOverdueinvoice:
                        _queryString = SqlQueries.InvoiceOverDueDataQuery;
                        break;
                    case InsightsQueryView.InsightsPaid:
                        _queryString = SqlQueries.PaidDataQuery;
                        break;
                    case InsightsQueryView.InsightsPYIncomeFilter:
                        _queryString = SqlQueries.PYIncomeCompareFilterQueryString;
                        break;
                    case InsightsQueryView.InsightsPYExpenseFilter:
                        _queryString = SqlQueries.PYExpenseCompareFilterQueryString;
                        break;
                    case InsightsQueryView.InsightsPnLStoredProc:
                    case InsightsQueryView.InsightsIncomeExpenseStoredProc:
                    case InsightsQueryView.InsightsExpenseDonutStoredProc:
                    case InsightsQueryView.InsightsTopCustomerStoredProc:
                    case InsightsQueryView.InsightsPYIncomeCompareStoredProc:
                    case InsightsQueryView.InsightsBusinessHealthNetProfitMarginStoredProc:
                    case InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc:
                    case InsightsQueryView.InsightsPYExpenseComparisonStoredProc:
                        // Stored procedures have no query string
                        break;
                    default:
                        // Views with neither a query nor a stored procedure fail here instead of
                        // running an empty query.
                        throw new InvalidOperationException("Invalid InsightsView type passed to GetQueryString");
                }

                return _queryString;
            }
        }

        string _queryString = string.Empty;

        public string SpName
        {
            get
            {
                // Set our stored procedure name from the view
                switch(this.QueryView)
                {
                    case InsightsQueryView.InsightsPnLStoredProc:
                        return SqlQueries.PnLStoredProcedureName;
                    case InsightsQueryView.InsightsIncomeExpenseStoredProc:
                        return SqlQueries.IncomeExpenseStoredProcedureName;
                    case InsightsQueryView.InsightsExpenseDonutStoredProc:
                        return SqlQueries.ExpenseDonutStoredProcedureName;
                    case InsightsQueryView.InsightsTopCustomerStoredProc:
                        return SqlQueries.TopCustomersStoredProcedureName;
                    case InsightsQueryView.InsightsPYIncomeCompareStoredProc:
                        return SqlQueries.PYIncomeCompareStoredProcedureName;
                    case InsightsQueryView.InsightsBusinessHealthNetProfitMarginStoredProc:
                        return SqlQueries.NetProfitMarginStoredProcedureName;
                    case InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc:
                        return SqlQueries.BusinessGrowthStoredProcedureName;
                    case InsightsQueryView.InsightsPYExpenseComparisonStoredProc:
                        return SqlQueries.PYExpenseComparisonStoredProcedureName;
                    default:
                        // Non-stored-procedure views give an empty name.
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Set the parameters used in queries.  filter performed is based on months.  1, 3, 12 months
        /// </summary>
        public void SetQueryParams()
        {
            InsightsRepository.Instance.CheckTodayChange();

            // Clear out before repropagating
            this.QueryParams = new QueryParam[1];
            // This replaces the whole array, so any stored-procedure parameters set in the
            // constructor are dropped.
            this.QueryParams[0] = new QueryParam { Type = ParamType.String, Val = InsightsRepository.Instance.Today };            
        }

        /// <summary>
        /// Main set param.  Sets params used in queries.  filter performed is based on months.  1, 3, 12 months
        /// This forms like this:
        /// 
        /// AND timestamp >= DATEADD(dd, -90, getdate())
        /// 
        /// Note: similar to the previous method
        /// </summary>
        public void SetQueryParams(DateTime dateFilter)
        {
            // Clear out before repropagating
            String valDate = dateFilter.ToString("yyyy/MM/dd");
            // Unlike the other overloads, this one does not refresh Today, because it does not use
            // it.
            this.QueryParams = new QueryParam[1];
            this.QueryParams[0] = new QueryParam { Type = ParamType.String, Val = valDate };
        }
       
        /// <summary>
        /// Set the params for queries.  Used for backwards compatibility for re-insights.
        /// </summary>
        /// <param name="dateFilter">Filter string</param>
        public void SetQueryParams(string dateFilter)
        {
            InsightsRepository.Instance.CheckTodayChange();

            // Clear out before repropagating
            QueryParams = new QueryParam[3];
            this.QueryParams[0] = new QueryParam { Type = ParamType.String, Val = dateFilter };            

            this.QueryParams[1] = new QueryParam { Type = ParamType.String, Val = InsightsRepository.Instance.Today };
            this.QueryParams[2] = new QueryParam { Type = ParamType.Int, Val = InsightsRepository.Instance.FiscalStartMonth.ToString() };
        }

        public void SetQueryParams(List<string> filterList)
        {
            InsightsRepository.Instance.CheckTodayChange();

            // Clear out before repropagating
            QueryParams = new QueryParam[filterList.Count + 2];

            int i = 0;
            foreach(string param in filterList)
            {
                this.QueryParams[i++] = new QueryParam { Type = ParamType.String, Val = param };
            }

            this.QueryParams[i++] = new QueryParam { Type = ParamType.String, Val = InsightsRepository.Instance.Today };
            this.QueryParams[i] = new QueryParam { Type = ParamType.Int, Val = InsightsRepository.Instance.FiscalStartMonth.ToString() };
        }
    }
}
