#!/usr/bin/env bash
# Example run: two users of one company file on this X display, alice (admin, may close the company file for others)
# and bob, each with the host's part (QBHost.exe) and its messenger, each with its own TMPDIR (shared memory).
# Needs the PostgreSQL server of stubs/Sap.Data.SQLAnywhere/start-pg.sh. Send a user's host a command with
#   echo "<ActionsFromQB name> [data]" > $RUN/<user>.in        (output: $RUN/<user>.log)
set -eu
bin=$(cd "$(dirname "$0")" && pwd)/bin/Debug/net48
RUN=${RUN:-/tmp/qbim}
mkdir -p "$RUN"
cd "$RUN"                                 # HostCalls.log (user32 calls recorded) lands here
start() {
  user=$1
  mkdir -p "$RUN/$user"; rm -f "$RUN/$user.in"; mkfifo "$RUN/$user.in"
  sleep infinity > "$RUN/$user.in" &      # keeps the command pipe open
  TMPDIR="$RUN/$user" MONO_IOMAP=all mono "$bin/QBHost.exe" "$@" < "$RUN/$user.in" > "$RUN/$user.log" 2>&1 &
  echo $! > "$RUN/$user.pid"
}
start alice /admin
sleep 5
start bob
wait
