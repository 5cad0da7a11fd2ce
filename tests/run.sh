#!/usr/bin/env bash
# Builds and runs the tests under Mono: the tests that need no host in one test process, and each
# test that starts the add-in in its host (Tests.Start, Tests.Jobs*) in a test process of its own:
# the add-in's awaits and Mono's windows belong to the thread that made them, and a runner that
# moves from thread to thread between tests leaves later runs waiting on an earlier one's.
# The tests use the caller's HOME (each puts back the per-user state it changes); with
# FRESH_HOME=1 (as .ci/run sets it) each test process gets a new, empty HOME instead.
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
export DOTNET_CLI_HOME="${DOTNET_CLI_HOME:-$HOME}" NUGET_PACKAGES="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
dotnet build -v q tests/Tests.csproj || exit 1
log=$(mktemp)
status=0
run() {
  home=$HOME
  [ "${FRESH_HOME:-}" = 1 ] && home=$(mktemp -d)
  HOME=$home timeout 600 xvfb-run -a dotnet test tests/Tests.csproj --no-build --filter "$1" >"$log.one" 2>&1 || status=1
  [ "$home" != "$HOME" ] && rm -rf "$home"
  cat "$log.one" >>"$log"
  grep -E "(Passed|Failed)! +- +Failed: +[0-9]+, +Passed: +[0-9]+" "$log.one" || { echo "no result: $1"; tail -20 "$log.one"; status=1; }
  grep -E -A12 "^ +Failed " "$log.one" || true
}
run "FullyQualifiedName!~Tests.Jobs&FullyQualifiedName!~Tests.Start"
for test in $(xvfb-run -a dotnet test tests/Tests.csproj --no-build --list-tests | grep -E '^ +Tests\.(Jobs|Start)' | sort -u); do
  run "FullyQualifiedName=$test"
done
# The plain closing line, from the runners' summaries.
grep -E "(Passed|Failed)! +- +Failed:" "$log" | sed -E 's/.*Failed: +([0-9]+), +Passed: +([0-9]+).*/\2 \1/' |
  awk '{ p += $1; f += $2 } END { print p " passed, " f " failed" }'
exit $status
