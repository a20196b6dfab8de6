#!/usr/bin/env bash
# Baut Programm, Tests und Updater-Ersatz und führt die Tests unter Xvfb mit einem eigenen HOME aus,
# mit dem Update-Server-Ersatz auf einer Kopie von stubs/server.
set -e
cd "$(dirname "$0")"
dotnet build tests
mcs -out:stubs/server/downloads/Updater.exe stubs/Updater.cs
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
export HOME=$(mktemp -d) MONO_IOMAP=all http_proxy=http://127.0.0.1:8080
mkdir "$HOME/Desktop"
cp -r stubs/server "$HOME/server"
python3 stubs/updateserver.py 8080 "$HOME/server" 2>/dev/null &
trap "kill $!" EXIT
sleep 1
xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow
