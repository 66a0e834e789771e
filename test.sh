#!/usr/bin/env bash
# Installs what is missing (Debian packages, NuGet), builds, starts the stand-ins and runs the
# tests under Xvfb.
set -e
root="$(cd "$(dirname "$0")" && pwd)"
cd "$root"
if ! command -v mono > /dev/null || ! command -v xvfb-run > /dev/null || ! command -v krb5kdc > /dev/null || ! command -v kinit > /dev/null \
    || ! command -v cupsd > /dev/null || ! command -v pdftotext > /dev/null || [ ! -e /usr/lib/cups/backend/cups-pdf ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth krb5-kdc krb5-admin-server krb5-user \
        cups printer-driver-cups-pdf poppler-utils > /dev/null
fi
dotnet build -c Release stubs/SqlServer -v q -nologo
dotnet build tests/SALEMERCHANT.Tests -v q -nologo
. stubs/start.sh
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
cd tests/SALEMERCHANT.Tests/bin/Debug/net48
xvfb-run -a -s "-screen 0 1280x800x24" mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" SALEMERCHANT.Tests.dll "$@"
