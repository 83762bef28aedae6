#!/usr/bin/env bash
# Compiles the native host stand-ins (stubs/<Src>/*.c + stubs/host/hostsettings.c) into shared
# libraries named as the DllImports name them, and the program launcher. Usage: build-native.sh <outdir> <Src>=<FileName> ...
# Each file is written under a temporary name and renamed, so builds running at once don't clash.
set -eu
stubs="$(cd "$(dirname "$0")/.." && pwd)"
out=$1; shift
mkdir -p "$out"
declare -A built
for pair in "$@"; do
  src=${pair%%=*}; name=${pair#*=}
  tmp="$out/.$src.$$.so"
  if [ -z "${built[$src]:-}" ]; then
    gcc -shared -fPIC -O1 -Wall -Wno-unused-function -I "$stubs/host" "$stubs/$src"/*.c "$stubs/host/hostsettings.c" -o "$tmp"
    built[$src]=$tmp
  fi
  cp "${built[$src]}" "$out/.$name.$$" && mv -f "$out/.$name.$$" "$out/$name"
done
for t in "${built[@]}"; do rm -f "$t"; done
# The program launcher (stubs/ProgramLauncher) is an executable that embeds the Mono runtime.
gcc -O1 -Wall -I /usr/include/mono-2.0 "$stubs/ProgramLauncher/launcher.c" -lmono-2.0 -o "$out/.ProgramLauncher.$$"
mv -f "$out/.ProgramLauncher.$$" "$out/ProgramLauncher"
