#!/usr/bin/env bash
# Starts SALEMERCHANT with its arguments (see README.md), with the stand-ins it needs, under Xvfb
# when there is no display.
set -e
root="$(cd "$(dirname "$0")" && pwd)"
dotnet build "$root/src" -v q -nologo > /dev/null
dotnet build -c Release "$root/stubs/SqlServer" -v q -nologo > /dev/null
. "$root/stubs/start.sh"
cd "$root/src/bin/Debug/net48"
if [ -n "$DISPLAY" ]; then exec mono SALEMERCHANT.exe "$@"; fi
exec xvfb-run -a -s "-screen 0 1280x800x24" mono SALEMERCHANT.exe "$@"
