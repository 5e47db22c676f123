#!/usr/bin/env bash
# Builds the suite and its tests once, then runs the tests of each part in a test host of its own: Mono's
# WinForms (X11, GDI+) does not outlast the windows of every part in one process.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build Suite.sln || exit 1
failed=0
# Mono's WinForms and GDI+ under Xvfb now and then corrupt the test host's native heap ("corrupted size vs.
# prev_size", seen in the 026/031 group): the host crashes, or hangs in Mono's crash handler (as CI's 011 group
# once did). A host in which no test ends for 3 minutes is stopped, and the log names the test it was running;
# a group whose host crashed or was stopped runs again, up to three times in all.
group() { dotnet test tests/Tests.csproj --no-build --filter "$1" --blame-hang-timeout 3m --blame-hang-dump-type none; }
run() {
  local log try
  log=$(mktemp)
  for try in 1 2 3; do
    group "$1" 2>&1 | tee "$log"
    [ "${PIPESTATUS[0]}" = 0 ] && break
    grep -q "Test Run Aborted" "$log" && [ $try -lt 3 ] && continue
    failed=1; break
  done
  rm -f "$log"
}
for ns in $(grep -ho "^namespace Tests\.[A-Za-z0-9]*" tests/*/*.cs | sort -u | cut -d' ' -f2 | grep -v -x -e Tests.LoaderBricscad -e Tests.SewageCommands); do
  run "FullyQualifiedName~$ns."
done
# 031's commands reach the sewer helpers' services through the main plug-in's start (026): one host for both
run "FullyQualifiedName~Tests.LoaderBricscad.|FullyQualifiedName~Tests.SewageCommands."
# the tests of 018 and 020 stand outside the Tests namespace
run "FullyQualifiedName~StatusOrderTests|FullyQualifiedName~CadOwnerMediaTests|FullyQualifiedName~InventoryTests|FullyQualifiedName~IsybauTests|FullyQualifiedName~ModelTests|FullyQualifiedName~SideFileTests"
exit $failed
