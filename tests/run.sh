#!/usr/bin/env bash
# Builds the suite and its tests once, then runs the tests of each part in a test host of its own: Mono's
# WinForms (X11, GDI+) does not outlast the windows of every part in one process.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build Suite.sln || exit 1
failed=0
run() { dotnet test tests/Tests.csproj --no-build --filter "$1" || failed=1; }
for ns in $(grep -ho "^namespace Tests\.[A-Za-z0-9]*" tests/*/*.cs | sort -u | cut -d' ' -f2 | grep -v -x -e Tests.LoaderBricscad -e Tests.SewageCommands); do
  run "FullyQualifiedName~$ns."
done
# 031's commands reach the sewer helpers' services through the main plug-in's start (026): one host for both
run "FullyQualifiedName~Tests.LoaderBricscad.|FullyQualifiedName~Tests.SewageCommands."
# the tests of 018 and 020 stand outside the Tests namespace
run "FullyQualifiedName~StatusOrderTests|FullyQualifiedName~CadOwnerMediaTests|FullyQualifiedName~InventoryTests|FullyQualifiedName~IsybauTests|FullyQualifiedName~ModelTests|FullyQualifiedName~SideFileTests"
exit $failed
