#!/usr/bin/env bash
# Builds MainExe and its tests and runs every test under Mono (in an Xvfb display when there is none).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/MainExe.Tests.csproj -v q -nologo
export MONO_IOMAP=all
if [ -z "${DISPLAY:-}" ]; then
	Xvfb :91 -screen 0 1280x1024x24 >/dev/null 2>&1 &
	XVFB=$!
	trap 'kill $XVFB' EXIT
	export DISPLAY=:91
	sleep 1
fi
cd tests/bin/Debug/net48
# The runner is run from beside the program, so the program's start-up folder (conv/, Resources/)
# is this one.
cp "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/"xunit.console.exe* \
	"$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/"xunit.runner.*.dll .
LD_PRELOAD="$PWD/libserialpty.so" mono xunit.console.exe MainExe.Tests.dll -noshadow "$@"
