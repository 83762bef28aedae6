#!/usr/bin/env bash
# Builds every project in the solution, runs the tests under Mono and Xvfb, and ends with "N passed, N failed".
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
# no X input method: libX11's filter list is not safe while a progress window's thread filters events and the test's
# thread makes a window (seen: SIGSEGV in XFilterEvent under XCreateIC); the tests type no text through one
export MONO_WINFORMS_XIM_STYLE=disabled
# this checkout's own folder for the logs and results (git-ignored), so runs in other checkouts keep theirs
run=.test-run
mkdir -p "$run"
# the SQL Anywhere replacement's server (PostgreSQL) for the tests that use the company database; kept if already up
bash stubs/Sap.Data.SQLAnywhere/start-pg.sh || echo "PostgreSQL did not start: the tests that need it will fail"
dotnet build Solution.sln -nologo -v q 2>&1 | tail -n 30 || true
dotnet build tests/Tests.csproj -nologo -v q > "$run/tests-build.log" 2>&1 || { tail -n 40 "$run/tests-build.log"; echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=tests/bin/Debug/net48
xvfb-run -a mono "$runner" "$out/Tests.dll" -noshadow -parallel none -xml "$run/tests-result.xml" "$@" 2>&1 | tee "$run/tests-run.log" | grep -vE '^\s*$' | tail -n 60
python3 - "$run/tests-result.xml" <<'PY'
import re, sys, xml.etree.ElementTree as ET
try:
    root = ET.parse(sys.argv[1]).getroot()
except Exception as e:
    print("0 passed, 1 failed"); sys.exit(1)
p = sum(int(a.get('passed', 0)) for a in root.iter('assembly'))
f = sum(int(a.get('failed', 0)) + int(a.get('errors', 0)) for a in root.iter('assembly'))
s = sum(int(a.get('skipped', 0)) for a in root.iter('assembly'))
print(f"{p} passed, {f} failed" + (f", {s} skipped" if s else ""))
sys.exit(1 if f or p == 0 else 0)
PY
