#!/usr/bin/env bash
# Baut Programm und Tests und führt die Tests unter Xvfb mit einem eigenen HOME aus.
set -e
cd "$(dirname "$0")"
dotnet build tests
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
export HOME=$(mktemp -d) MONO_IOMAP=all
mkdir "$HOME/Desktop"
xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow
