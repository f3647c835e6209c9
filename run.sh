#!/usr/bin/env bash
# Builds MainExe and starts it under Mono (in an Xvfb display when there is none).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build MainExe.csproj -v q -nologo
export MONO_IOMAP=all
if [ -z "${DISPLAY:-}" ]; then
	Xvfb :90 -screen 0 1280x1024x24 >/dev/null 2>&1 &
	XVFB=$!
	trap 'kill $XVFB' EXIT
	export DISPLAY=:90
	sleep 1
fi
cd bin/Debug/net48
LD_PRELOAD="$PWD/libserialpty.so" mono MainExe.exe "$@"
