#!/usr/bin/env bash
# Builds the solution and runs the tests with xunit's console runner under mono, on a virtual X
# display (xvfb-run) when none is set. The tests start the stand-in hub themselves. Prints a plain
# "N passed, N failed" line and exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")/.."

dotnet build WOMapper.slnx
mkdir -p TestResults
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
display=()
if [ -z "${DISPLAY:-}" ]; then
  display=(xvfb-run -a -s "-screen 0 1280x1024x24")
fi

status=0
"${display[@]}" mono "$runner" tests/WOMapper.Tests/bin/Debug/net48/WOMapper.Tests.dll -xml TestResults/results.xml || status=$?
total=$(grep -o 'total="[0-9]*"' TestResults/results.xml | head -1 | tr -dc 0-9)
passed=$(grep -o 'passed="[0-9]*"' TestResults/results.xml | head -1 | tr -dc 0-9)
failed=$(grep -o 'failed="[0-9]*"' TestResults/results.xml | head -1 | tr -dc 0-9)
echo "${passed:-0} passed, ${failed:-$total} failed"
exit $status
