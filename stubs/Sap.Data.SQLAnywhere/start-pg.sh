#!/usr/bin/env bash
# Stands in for the SQL Anywhere database server: starts this machine's PostgreSQL (Debian package,
# run as root), creates the role and database that Sap.Data.SQLAnywhere's default SQLANY_PG names
# (Host=127.0.0.1;Port=5432;Username=sqlany;Password=sqlany;Database=sqlany) and loads schema.sql.
# Safe to run again: what exists already is kept.
set -eu
cd "$(dirname "$0")"
ver=$(ls /usr/lib/postgresql | sort -n | tail -n 1)
if ! pg_lsclusters -h | grep -q .; then pg_createcluster "$ver" main; fi
cluster=$(pg_lsclusters -h | head -n 1 | awk '{print $1" "$2}')
pg_ctlcluster $cluster status >/dev/null 2>&1 || pg_ctlcluster $cluster start || service postgresql start
for i in $(seq 1 30); do su postgres -c "psql -qAtc 'select 1'" >/dev/null 2>&1 && break; sleep 1; done
psql_pg() { su postgres -c "psql -v ON_ERROR_STOP=1 -qAt $*"; }
# the SQL Anywhere groups the parts' GRANT statements name
for r in sqlany:"LOGIN PASSWORD 'sqlany'" qbadmingroup:NOLOGIN qbusergroup:NOLOGIN; do
  name=${r%%:*}
  [ "$(psql_pg "-c \"select 1 from pg_roles where rolname = '$name'\"")" = 1 ] || psql_pg "-c \"CREATE ROLE $name ${r#*:}\""
done
[ "$(psql_pg "-c \"select 1 from pg_database where datname = 'sqlany'\"")" = 1 ] || psql_pg "-c \"CREATE DATABASE sqlany OWNER sqlany\""
# the schema goes in on standard input (read by this shell), so the postgres user needs no file of its own
psql_pg "-d sqlany -c 'SET client_min_messages = warning' -c 'SET ROLE sqlany' -f -" < schema.sql
echo "PostgreSQL for Sap.Data.SQLAnywhere is up (database sqlany on 127.0.0.1:5432)"
