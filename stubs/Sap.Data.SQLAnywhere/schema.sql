-- Stands in for the SQL Anywhere company database: the tables and columns the parts' jobs read and
-- write, and the SQL Anywhere system objects their statements name, on PostgreSQL. Loaded by
-- start-pg.sh as the database's owner; safe to load again.

-- SQL Anywhere compares strings without case; the catalog view below does the same.
CREATE COLLATION IF NOT EXISTS sa_nocase (provider = icu, locale = 'und-u-ks-level2', deterministic = false);

-- SYS.SYSTABLE: the tables of the database.
CREATE OR REPLACE VIEW systable AS
    SELECT c.relname::text COLLATE sa_nocase AS table_name
    FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace
    WHERE c.relkind IN ('r', 'v', 'p') AND n.nspname NOT IN ('pg_catalog', 'information_schema');

-- Connections: Sap.Data.SQLAnywhere registers each open connection (its backend pid is the SQL
-- Anywhere connection number) with the CON and UID of its connection string.
CREATE TABLE IF NOT EXISTS sa_connection (
    number        integer     PRIMARY KEY,
    backend_start timestamptz NOT NULL,
    name          text        NOT NULL,
    userid        text        NOT NULL
);

CREATE OR REPLACE FUNCTION sa_connect(p_name text, p_userid text) RETURNS integer AS $$
    INSERT INTO sa_connection (number, backend_start, name, userid)
        SELECT pid, backend_start, p_name, p_userid FROM pg_stat_activity WHERE pid = pg_backend_pid()
    ON CONFLICT (number) DO UPDATE
        SET backend_start = EXCLUDED.backend_start, name = EXCLUDED.name, userid = EXCLUDED.userid
    RETURNING number
$$ LANGUAGE sql;

CREATE OR REPLACE FUNCTION sa_disconnect() RETURNS void AS $$
    DELETE FROM sa_connection WHERE number = pg_backend_pid()
$$ LANGUAGE sql;

-- sa_conn_info(): the live connections (a row whose backend has ended is not listed).
CREATE OR REPLACE FUNCTION sa_conn_info() RETURNS TABLE (number integer, name text, userid text, dbnumber integer) AS $$
    SELECT c.number, c.name, c.userid, (SELECT oid::integer FROM pg_database WHERE datname = current_database())
    FROM sa_connection c JOIN pg_stat_activity a ON a.pid = c.number AND a.backend_start = c.backend_start
    ORDER BY c.number
$$ LANGUAGE sql STABLE;

-- connection_property(): the properties the parts read, as strings like SQL Anywhere's.
CREATE OR REPLACE FUNCTION connection_property(p_name text) RETURNS text AS $$
    SELECT CASE lower(p_name)
        WHEN 'number' THEN pg_backend_pid()::text
        WHEN 'dbnumber' THEN (SELECT oid::text FROM pg_database WHERE datname = current_database())
    END
$$ LANGUAGE sql STABLE;

-- Tables owned by the group QBAdminGroup are named without owner, as in SQL Anywhere.
CREATE SCHEMA IF NOT EXISTS qbadmingroup;
DO $$ BEGIN
    EXECUTE format('ALTER DATABASE %I SET search_path = "$user", public, qbadmingroup', current_database());
END $$;

-- 045 messenger: notification preferences per user (045 QBMsgPrefs).
CREATE TABLE IF NOT EXISTS qbadmingroup.qbim_prefs (
    prefs_name      varchar(256) NOT NULL,
    prefs_user_name varchar(256) NOT NULL,
    prefs_value     varchar(256) NOT NULL,
    PRIMARY KEY (prefs_name, prefs_user_name)
);

-- 026 scheduled reports (SREntities).
CREATE TABLE IF NOT EXISTS abmc_scheduled_report_schedule (
    schedule_id                            integer   PRIMARY KEY,
    schedule_name                          text,
    schedule_is_active_bool                boolean   NOT NULL,
    start_datetime                         timestamp,
    schedule_frequency                     smallint  NOT NULL,
    schedule_recurrence                    smallint  NOT NULL,
    schedule_last_attempt_status           smallint  NOT NULL,
    last_attempted_datetime                timestamp,
    email_ids                              text,
    email_body                             text,
    email_subject                          text,
    email_password                         text,
    email_notify_before_send_required_bool boolean   NOT NULL,
    retry_count                            smallint  NOT NULL
);

CREATE TABLE IF NOT EXISTS abmc_scheduled_report_task (
    scheduled_report_task_id integer  PRIMARY KEY,
    schedule_id              integer  NOT NULL REFERENCES abmc_scheduled_report_schedule (schedule_id),
    report_id                integer,
    report_name              text,
    daterange                integer,
    last_status_code         smallint NOT NULL,
    last_error_code          smallint NOT NULL,
    last_attempted_time      timestamp
);

-- 037 facts engine: the facts last evaluated for the company file (037 AbmcCFFacts) and the time
-- of the last evaluation (037 MUSupport).
CREATE TABLE IF NOT EXISTS ABMCFactsUploadingToServer (
    FactID    serial       PRIMARY KEY,
    FactKey   varchar(256) NOT NULL,
    FactValue text,
    FactType  varchar(64)
);

CREATE TABLE IF NOT EXISTS ABMCFactsEngineRun (
    RunID       integer   PRIMARY KEY,
    LastRunTime timestamp NOT NULL
);

-- Persistent task queue (TaskQueue library; 050 PTQTask/AddTask): one row per queued task.
CREATE TABLE IF NOT EXISTS tq_task_queue (
    task_id            bigserial PRIMARY KEY,
    task_type          text      NOT NULL,
    task_data          text,
    task_owner_type    text      NOT NULL,
    task_owner_value   text,
    linked_entity_type text,
    retry_count        integer   NOT NULL DEFAULT 0,
    start_date         timestamp NOT NULL,
    expiry_date        timestamp NOT NULL
);

-- SQL Anywhere's today(): the current date.
CREATE OR REPLACE FUNCTION today() RETURNS date AS $$ SELECT current_date $$ LANGUAGE sql STABLE;

-- 014 income tracker blocks (MoneyBarDBInterface, SqlQueries): sales orders by line item, open
-- estimates, and the receivable transactions (invoices, statement charges, credit memos, journal
-- entries, payments, sales receipts). SQL Anywhere bit columns are smallint.
CREATE TABLE IF NOT EXISTS abmc_sales_order_header (
    transaction_id integer PRIMARY KEY,
    customer_name  text,
    txn_date       date
);

CREATE TABLE IF NOT EXISTS abmc_sales_order_lineitem (
    lineitem_id                   integer       PRIMARY KEY,
    transaction_id                integer       NOT NULL,
    amount_amt                    numeric(18,2),
    open_balance_amt              numeric(18,2),
    is_invoiced_bool              smallint      NOT NULL DEFAULT 0,
    is_paid_bool                  smallint      NOT NULL DEFAULT 0,
    is_source_bool                smallint      NOT NULL DEFAULT 1,
    is_memorized_transaction_bool smallint      NOT NULL DEFAULT 0,
    is_inactive_bool              smallint      NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS abmc_estimate_header (
    transaction_id                integer       PRIMARY KEY,
    customer_name                 text,
    txn_date                      date,
    open_balance_amt              numeric(18,2),
    is_active_bool                smallint      NOT NULL DEFAULT 1,
    is_invoiced_bool              smallint      NOT NULL DEFAULT 0,
    is_memorized_transaction_bool smallint      NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS abmc_ar_transaction (
    transaction_id                integer       PRIMARY KEY,
    transaction_type              text          NOT NULL,
    customer_name                 text,
    transaction_date              date,
    due_date                      date,
    amount_amt                    numeric(18,2),
    open_balance_amt              numeric(18,2),
    is_paid_bool                  smallint      NOT NULL DEFAULT 0,
    is_memorized_transaction_bool smallint      NOT NULL DEFAULT 0
);

-- Company files that File Doctor (038, DBRepairCore) checks: rows of each file under the Guid of its header.
CREATE TABLE IF NOT EXISTS qbfd_user (
    file_guid text NOT NULL,
    user_name text NOT NULL,
    password  text NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS qbfd_name (
    file_guid text    NOT NULL,
    list_id   integer NOT NULL,
    name      text    NOT NULL
);
CREATE TABLE IF NOT EXISTS qbfd_txn (
    file_guid text    NOT NULL,
    txn_id    integer NOT NULL,
    name_id   integer NOT NULL,
    amount    numeric NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS qbfd_publication (
    file_guid text NOT NULL,
    name      text NOT NULL
);

-- 052 home page Insights: the company tables its income tracker queries read, and the stored
-- procedures its widgets call. Account types as the queries use them: 0 bank, 1 accounts
-- receivable, 5 accounts payable, 6 credit card, 7 other current liability, 10 income, 11 cost of
-- goods sold, 12 expense, 13 other income, 14 other expense. A transaction's lines: the source line
-- (is_source_bool = 1) carries the receivable and its open balance, the other lines the items.
CREATE TABLE IF NOT EXISTS abmc_account_user (
    account_id      integer  PRIMARY KEY,
    name            text     NOT NULL,
    account_num     text,
    type            smallint NOT NULL,
    sublevel        smallint NOT NULL DEFAULT 0,
    is_hidden_bool  smallint NOT NULL DEFAULT 0,
    is_deleted_bool smallint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS abmc_account_internal (account_id integer PRIMARY KEY);
CREATE TABLE IF NOT EXISTS abmc_customer (customer_id integer PRIMARY KEY, name text NOT NULL);
CREATE TABLE IF NOT EXISTS abmc_item (item_id integer PRIMARY KEY, name text NOT NULL, item_type text, parent_id integer);

DO $$ DECLARE t text; BEGIN
    FOREACH t IN ARRAY ARRAY['invoice', 'credit_memo', 'statement_charge', 'sales_receipt', 'received_payment', 'general_journal'] LOOP
        EXECUTE format('CREATE TABLE IF NOT EXISTS abmc_%s_header (transaction_id integer PRIMARY KEY, '
                       'is_bounced_bool smallint NOT NULL DEFAULT 0)', t);
        EXECUTE format('CREATE TABLE IF NOT EXISTS abmc_%s_lineitem (transaction_id integer NOT NULL, target_id integer, '
                       'account_id integer, customer_id integer, item_id integer, quantity numeric, transaction_date date, due_date date, '
                       'amount_amt numeric(18,2), open_balance_amt numeric(18,2), is_source_bool smallint NOT NULL DEFAULT 1, '
                       'is_paid_bool smallint NOT NULL DEFAULT 0, is_memorized_transaction_bool smallint NOT NULL DEFAULT 0, '
                       'is_inactive_bool smallint NOT NULL DEFAULT 0, is_no_post_bool smallint NOT NULL DEFAULT 0)', t);
        EXECUTE format('CREATE TABLE IF NOT EXISTS abmc_%s_inventory_lineitem (target_id integer PRIMARY KEY, amount_amt numeric(18,2))', t);
    END LOOP;
END $$;

-- What each line posts to its account, debit positive (income is negative): sales lines credit
-- their item's account and debit the receivable on the source line, payments debit the deposit
-- account on the source line and credit the receivable, credit memos the reverse of a sale,
-- journal lines as entered.
CREATE OR REPLACE VIEW insights_posting AS
    SELECT l.account_id, l.customer_id, l.item_id, l.quantity, l.transaction_date, l.amount, a.type
    FROM (SELECT account_id, customer_id, item_id, quantity, transaction_date, (2 * is_source_bool - 1) * amount_amt AS amount
          FROM abmc_invoice_lineitem WHERE is_memorized_transaction_bool = 0 AND is_no_post_bool = 0
          UNION ALL
          SELECT account_id, customer_id, item_id, quantity, transaction_date, (2 * is_source_bool - 1) * amount_amt
          FROM abmc_sales_receipt_lineitem WHERE is_memorized_transaction_bool = 0 AND is_no_post_bool = 0
          UNION ALL
          SELECT account_id, customer_id, item_id, quantity, transaction_date, (2 * is_source_bool - 1) * amount_amt
          FROM abmc_statement_charge_lineitem WHERE is_memorized_transaction_bool = 0 AND is_no_post_bool = 0
          UNION ALL
          SELECT account_id, customer_id, item_id, quantity, transaction_date, (2 * is_source_bool - 1) * amount_amt
          FROM abmc_received_payment_lineitem WHERE is_memorized_transaction_bool = 0
          UNION ALL
          SELECT account_id, customer_id, item_id, -quantity, transaction_date, (1 - 2 * is_source_bool) * amount_amt
          FROM abmc_credit_memo_lineitem WHERE is_memorized_transaction_bool = 0 AND is_no_post_bool = 0
          UNION ALL
          SELECT account_id, customer_id, item_id, quantity, transaction_date, amount_amt
          FROM abmc_general_journal_lineitem WHERE is_memorized_transaction_bool = 0 AND is_no_post_bool = 0) l
    JOIN abmc_account_user a ON a.account_id = l.account_id;

-- The dates of a date filter of the Insights tab ("This Month", "Last Fiscal Quarter-to-date",
-- "This Fiscal Year-to-Last Month", "This Month Last Year", ...; "Financial" as "Fiscal") on the
-- day p_today, the fiscal year starting in month p_fiscal_start.
CREATE OR REPLACE FUNCTION insights_period(p_filter text, p_today date, p_fiscal_start integer,
                                           OUT start_date date, OUT end_date date) AS $$
DECLARE
    f     text := lower(regexp_replace(p_filter, '(fiscal|financial) ', '', 'gi'));
    fy    date := make_date(extract(year FROM p_today)::int - (extract(month FROM p_today) < p_fiscal_start)::int, p_fiscal_start, 1);
    len   integer := CASE WHEN f LIKE '%quarter%' THEN 3 WHEN f LIKE '%month%' AND f NOT LIKE '%year-to-last month' THEN 1 ELSE 12 END;
    cur   date := CASE len WHEN 1 THEN date_trunc('month', p_today)::date
                           WHEN 3 THEN (fy + (((extract(year FROM age(p_today, fy)) * 12 + extract(month FROM age(p_today, fy)))::int / 3) * 3) * interval '1 month')::date
                           ELSE fy END;
    shift interval := CASE WHEN f LIKE 'last%' THEN len ELSE 0 END * interval '1 month'
                      + CASE WHEN f LIKE '% last year' THEN interval '1 year' ELSE interval '0' END;
BEGIN
    IF f IN ('today', 'yesterday') THEN
        start_date := p_today - (f = 'yesterday')::int;
        end_date := start_date;
        RETURN;
    END IF;
    start_date := (cur - shift)::date;
    end_date := CASE WHEN f LIKE '%-to-date' THEN (p_today - shift)::date
                     WHEN f LIKE '%-to-last month' THEN (date_trunc('month', p_today) - shift)::date - 1
                     ELSE (start_date + len * interval '1 month')::date - 1 END;
END $$ LANGUAGE plpgsql IMMUTABLE;

-- Income (types 10, 13; negative) and expense (11, 12, 14) posted from p_start to p_end, of the
-- accounts p_category names ('All', an account name or id), as text for the comparison widgets.
CREATE OR REPLACE FUNCTION insights_total(p_types integer[], p_start date, p_end date, p_category text DEFAULT 'All') RETURNS numeric AS $$
    SELECT sum(p.amount) FROM insights_posting p JOIN abmc_account_user a ON a.account_id = p.account_id
    WHERE p.type = ANY (p_types) AND p.transaction_date BETWEEN p_start AND p_end
      AND (p_category IN ('All', '-1') OR a.name = p_category OR a.account_id::text = p_category)
$$ LANGUAGE sql STABLE;

-- P&L and income/expense trend: a first row with the period's income and expense totals and no
-- date, then one row per week of the period (per month when it is longer than a month).
CREATE OR REPLACE FUNCTION insights_income_expense(p_filter text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (income numeric, expense numeric, period_date date) AS $$
    WITH d AS (SELECT * FROM insights_period(p_filter, p_today::date, p_fiscal_start)),
         s AS (SELECT b::date AS b, CASE WHEN d.end_date - d.start_date > 31 THEN interval '1 month' ELSE interval '1 week' END AS step
               FROM d, generate_series(d.start_date, d.end_date, CASE WHEN d.end_date - d.start_date > 31 THEN interval '1 month' ELSE interval '1 week' END) b)
    SELECT insights_total('{10,13}', d.start_date, d.end_date), insights_total('{11,12,14}', d.start_date, d.end_date), NULL::date FROM d
    UNION ALL
    (SELECT COALESCE(insights_total('{10,13}', s.b, least((s.b + s.step)::date - 1, d.end_date)), 0),
            COALESCE(insights_total('{11,12,14}', s.b, least((s.b + s.step)::date - 1, d.end_date)), 0), s.b
     FROM s, d ORDER BY s.b)
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION PnLInsightsSP(p_filter text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (income numeric, expense numeric, period_date date) AS $$
    SELECT * FROM insights_income_expense(p_filter, p_today, p_fiscal_start)
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION IncomeExpenseInsightsSP(p_filter text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (income numeric, expense numeric, period_date date) AS $$
    SELECT * FROM insights_income_expense(p_filter, p_today, p_fiscal_start)
$$ LANGUAGE sql STABLE;

-- Expense doughnut: the three largest expense accounts of the period, the rest as 'Others', and
-- the total as the row 'NetExpense' (account id, number, name, amount, period start and end).
CREATE OR REPLACE FUNCTION ExpenseDonutInsightsSP(p_filter text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (rec_num text, account_num text, name text, amount text, start_date date, end_date date) AS $$
    WITH d AS (SELECT * FROM insights_period(p_filter, p_today::date, p_fiscal_start)),
         e AS (SELECT a.account_id, a.account_num, a.name, sum(p.amount) AS amount, row_number() OVER (ORDER BY sum(p.amount) DESC) AS n
               FROM insights_posting p JOIN abmc_account_user a ON a.account_id = p.account_id, d
               WHERE p.type IN (11, 12, 14) AND p.transaction_date BETWEEN d.start_date AND d.end_date
               GROUP BY a.account_id, a.account_num, a.name)
    SELECT * FROM (SELECT account_id::text, account_num, name, amount::text, d.start_date, d.end_date FROM e, d WHERE n <= 3 ORDER BY n) top
    UNION ALL
    SELECT NULL, NULL, 'Others', sum(amount)::text, min(d.start_date), min(d.end_date) FROM e, d WHERE n > 3 HAVING count(*) > 0
    UNION ALL
    SELECT NULL, NULL, 'NetExpense', sum(amount)::text, min(d.start_date), min(d.end_date) FROM e, d HAVING count(*) > 0
$$ LANGUAGE sql STABLE;

-- Top customers by sales of the period: sales (negative), customer name, customer id, period start and end.
CREATE OR REPLACE FUNCTION TopCustomerInsightsSP(p_filter text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (sales text, name text, customer_id text, start_date date, end_date date) AS $$
    WITH d AS (SELECT * FROM insights_period(p_filter, p_today::date, p_fiscal_start))
    SELECT sum(p.amount)::text, c.name, c.customer_id::text, min(d.start_date), min(d.end_date)
    FROM insights_posting p JOIN abmc_customer c ON c.customer_id = p.customer_id, d
    WHERE p.type IN (10, 13) AND p.transaction_date BETWEEN d.start_date AND d.end_date
    GROUP BY c.customer_id, c.name ORDER BY sum(p.amount) LIMIT 5
$$ LANGUAGE sql STABLE;

-- Previous-year comparisons: this fiscal year by p_duration (Yearly, Quarterly, Monthly, Weekly),
-- each part beside the same part a year before (start, end, total as text; income negative).
CREATE OR REPLACE FUNCTION insights_prev_year(p_types integer[], p_category text, p_duration text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (start_date text, end_date text, total text, prev_start_date text, prev_end_date text, prev_total text) AS $$
    WITH d AS (SELECT * FROM insights_period('This Fiscal Year', p_today::date, p_fiscal_start)),
         s AS (SELECT b::date AS b, least((b + st)::date - 1, d.end_date) AS e
               FROM d, (SELECT CASE lower(p_duration) WHEN 'quarterly' THEN interval '3 months' WHEN 'monthly' THEN interval '1 month'
                                                     WHEN 'weekly' THEN interval '1 week' ELSE interval '1 year' END AS st) x,
                    generate_series(d.start_date, d.end_date, x.st) b)
    SELECT s.b::text, s.e::text, insights_total(p_types, s.b, s.e, p_category)::text,
           (s.b - interval '1 year')::date::text, (s.e - interval '1 year')::date::text,
           insights_total(p_types, (s.b - interval '1 year')::date, (s.e - interval '1 year')::date, p_category)::text
    FROM s ORDER BY s.b
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION PYIncomeCompareSP(p_category text, p_duration text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (start_date text, end_date text, total text, prev_start_date text, prev_end_date text, prev_total text) AS $$
    SELECT * FROM insights_prev_year('{10,13}', p_category, p_duration, p_today, p_fiscal_start)
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION Insights_PrevYearExpenseComparisonSP(p_category text, p_duration text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (start_date text, end_date text, total text, prev_start_date text, prev_end_date text, prev_total text) AS $$
    SELECT * FROM insights_prev_year('{11,12,14}', p_category, p_duration, p_today, p_fiscal_start)
$$ LANGUAGE sql STABLE;

-- Business health: p_compare names the earlier period ("Last Fiscal Year", "This Month Last Year",
-- ...); the first row is the matching period of now ("This Fiscal Year", "This Month"), the second
-- the earlier one.
CREATE OR REPLACE FUNCTION insights_compared(p_compare text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (n integer, start_date date, end_date date) AS $$
    SELECT 1, * FROM insights_period(regexp_replace(regexp_replace(p_compare, '^Last', 'This', 'i'), ' Last Year$', '', 'i'), p_today::date, p_fiscal_start)
    UNION ALL
    SELECT 2, * FROM insights_period(p_compare, p_today::date, p_fiscal_start)
$$ LANGUAGE sql STABLE;

-- Business growth: total income (positive), period start and end; this period, then the earlier one.
CREATE OR REPLACE FUNCTION InsightsBusinessHealth_BusinessGrowthSP(p_compare text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (total_income numeric, start_date date, end_date date) AS $$
    SELECT -insights_total('{10,13}', c.start_date, c.end_date), c.start_date, c.end_date
    FROM insights_compared(p_compare, p_today, p_fiscal_start) c ORDER BY c.n
$$ LANGUAGE sql STABLE;

-- Net profit margin: net income and total income (positive), period start and end; this period,
-- then the earlier one.
CREATE OR REPLACE FUNCTION InsightsBusinessHealth_NPMSP(p_compare text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (net_income numeric, total_income numeric, start_date date, end_date date) AS $$
    SELECT -insights_total('{10,11,12,13,14}', c.start_date, c.end_date), -insights_total('{10,13}', c.start_date, c.end_date),
           c.start_date, c.end_date
    FROM insights_compared(p_compare, p_today, p_fiscal_start) c ORDER BY c.n
$$ LANGUAGE sql STABLE;

-- Quick ratio on the period's end: bank and receivable balances over current liabilities.
CREATE OR REPLACE FUNCTION InsightsBusinessHealth_QuickRatioSP(p_filter text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (quick_ratio numeric, quick_assets numeric, current_liabilities numeric, as_of date) AS $$
    WITH d AS (SELECT * FROM insights_period(p_filter, p_today::date, p_fiscal_start)),
         b AS (SELECT sum(p.amount) FILTER (WHERE p.type IN (0, 1)) AS assets, -sum(p.amount) FILTER (WHERE p.type IN (5, 6, 7)) AS liabilities
               FROM insights_posting p, d WHERE p.transaction_date <= d.end_date)
    SELECT round(b.assets / NULLIF(b.liabilities, 0), 2), b.assets, b.liabilities, d.end_date FROM b, d
$$ LANGUAGE sql STABLE;

-- Best-selling items of the period by sales: item id, name, sales (negative), parent item, item
-- type, 0 (no aggregate row), period start and end.
CREATE OR REPLACE FUNCTION Insights_BestSellingItemsSP(p_filter text, p_today text, p_fiscal_start integer)
    RETURNS TABLE (rec_num text, name text, sales text, parent text, item_type text, other_items integer, start_date date, end_date date) AS $$
    WITH d AS (SELECT * FROM insights_period(p_filter, p_today::date, p_fiscal_start))
    SELECT i.item_id::text, i.name, sum(p.amount)::text, min(pi.name), i.item_type, 0, min(d.start_date), min(d.end_date)
    FROM insights_posting p JOIN abmc_item i ON i.item_id = p.item_id LEFT JOIN abmc_item pi ON pi.item_id = i.parent_id, d
    WHERE p.type IN (10, 13) AND p.transaction_date BETWEEN d.start_date AND d.end_date
    GROUP BY i.item_id, i.name, i.item_type ORDER BY sum(p.amount) LIMIT 5
$$ LANGUAGE sql STABLE;

-- object_id(name): a number for the table, view or procedure of that name (names without case, as
-- in SQL Anywhere), NULL when there is none.
CREATE OR REPLACE FUNCTION object_id(p_name text) RETURNS bigint AS $$
    SELECT min(oid::bigint) FROM (SELECT oid FROM pg_class WHERE lower(relname) = lower(p_name)
                                  UNION ALL SELECT oid FROM pg_proc WHERE lower(proname) = lower(p_name)) o
$$ LANGUAGE sql STABLE;
