# Starts the stand-ins that are not running yet, and exports what the program needs to reach them:
# the SQL Server stand-in (127.0.0.1:1433), the Kerberos realm for Windows sign-in and the internet
# stand-in (http_proxy); and CUPS with the PDF printer "PDF" (cups-pdf, into ~/PDF) to print to.
# Sourced by run.sh and test.sh, after the build.
root="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
state="$root/.run"
mkdir -p "$state"
unset LC_ALL
export LANG=en_IN.UTF-8 MONO_IOMAP=all http_proxy=http://127.0.0.1:3128/
listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
KDC_PORT=8888 USER_PRINCIPAL=salemerchant . "$root/stubs/kerberos.sh" "$state/kerberos"
listening 3128 || (python3 "$root/stubs/internet.py" 3128 > "$state/internet.log" 2>&1 &)
if ! listening 1433; then
    (dotnet "$root/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll" "$state/data" 1433 > "$state/sqlserver.log" 2>&1 &)
    for i in $(seq 50); do listening 1433 && break; sleep 0.2; done
fi
if command -v cupsd > /dev/null && [ "$(id -u)" = 0 ]; then
    pgrep -x cupsd > /dev/null || cupsd
    for i in $(seq 50); do lpstat -r > /dev/null 2>&1 && break; sleep 0.2; done
    lpstat -p PDF > /dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2> /dev/null
fi
