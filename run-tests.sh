#!/usr/bin/env bash
# Builds every part (into bin/) and runs the tests with mono under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/CrashTest.Net.Tests.csproj -nologo -v q
packages=${NUGET_PACKAGES:-$HOME/.nuget/packages}
runner=$(ls "$packages"/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
# The tests get their own per-user folders, so settings and files of a real user stay untouched.
export XDG_DATA_HOME=$(mktemp -d) XDG_CONFIG_HOME=$(mktemp -d) MONO_IOMAP=all
xvfb-run -a -s "-screen 0 1280x1024x24" mono --debug "$runner" bin/CrashTest.Net.Tests.dll -parallel none -noshadow -noappdomain "$@"
