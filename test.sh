#!/usr/bin/env bash
# Installs what is missing (Mono, libgdiplus, Xvfb from Debian), builds the library and runs its tests.
set -euo pipefail
cd "$(dirname "$0")"
if ! dpkg -s mono-complete libgdiplus xvfb xauth > /dev/null 2>&1; then
    SUDO=$([ "$(id -u)" = 0 ] || echo sudo)
    $SUDO apt-get update
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y mono-complete libgdiplus xvfb xauth
fi
dotnet build tests/GridCtrl.Tests.csproj
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/GridCtrl.Tests.dll
