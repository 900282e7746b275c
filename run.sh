#!/bin/bash
# Builds and starts the configurator with its stand-ins (see README): the panel (stubs/panel)
# published as /dev/ttyUSB0, the update server (stubs/update) reached through http_proxy, and the
# flasher stand-in (stubs/fupdate) beside the exe. Run as root (the panel makes /dev/ttyUSB0),
# with a display (e.g. Xvfb :99 & export DISPLAY=:99). PANEL_IMAGE keeps the panel's settings
# image between runs; UPDATE_VERSION is the version the update server offers (the program is 301).
set -e
cd "$(dirname "$0")"
dotnet build SettingPribors.slnx -nologo -v q -clp:ErrorsOnly
BIN=SettingPribors/bin/Debug
WORK=${TMPDIR:-/tmp}/settingpribors
mkdir -p "$WORK"
cp stubs/fupdate/bin/Debug/fupdate.exe "$BIN/"
mono stubs/panel/bin/Debug/panel.exe "${PANEL_IMAGE:-$WORK/image.bin}" "$WORK/panel.fifo" > "$WORK/panel.log" 2>&1 &
PANEL=$!
mono stubs/update/bin/Debug/update.exe 8765 "${UPDATE_VERSION:-302}" setup.exe > "$WORK/update.log" 2>&1 &
UPDATE=$!
trap 'kill $PANEL $UPDATE 2>/dev/null' EXIT
for i in $(seq 50); do [ -e /dev/ttyUSB0 ] && break; sleep 0.1; done
LD_PRELOAD=$PWD/stubs/panel/bin/Debug/libtty.so MONO_IOMAP=all http_proxy=http://127.0.0.1:8765 \
    mono "$BIN/SettingPribors.exe"
