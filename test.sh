#!/bin/bash
# Builds everything and runs all tests: xunit.console under mono, on a display (Xvfb :99 is
# started when DISPLAY is not set), with the tty stand-in preloaded. Prints "N passed, N failed".
set -e
cd "$(dirname "$0")"
dotnet build SettingPribors.slnx -nologo -v q -clp:ErrorsOnly
BIN=tests/bin/Debug
RUNNER=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48
cp "$RUNNER"/* "$BIN/"
if [ -z "$DISPLAY" ]; then
    Xvfb :99 -screen 0 1280x1024x24 > /dev/null 2>&1 &
    XVFB=$!
    trap 'kill $XVFB 2>/dev/null' EXIT
    export DISPLAY=:99
    sleep 1
fi
rm -f "$BIN/results.xml"
set +e
(cd "$BIN" && LD_PRELOAD=$PWD/../../../stubs/panel/bin/Debug/libtty.so MONO_IOMAP=all \
    mono xunit.console.exe Tests.dll -noshadow -parallel none -xml results.xml)
RC=$?
set -e
python3 - "$BIN/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
print("%s passed, %s failed" % (a.get('passed'), int(a.get('failed')) + int(a.get('errors', 0))))
PY
exit $RC
