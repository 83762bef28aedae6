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
