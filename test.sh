#!/usr/bin/env bash
# Сборка программы и тестов, запуск тестов xunit под Mono и Xvfb
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/bsaips.Tests/bsaips.Tests.csproj
xvfb-run -a mono "$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bsaips.Tests/bin/Debug/net48/bsaips.Tests.dll -noshadow
