#!/usr/bin/env bash
# Builds the solution and runs the tests with xunit's console runner under mono, on a virtual X
# display (xvfb-run) when none is set. The tests start the stand-in hub themselves. Prints a plain
# "N passed, N failed" line and exits non-zero when a test fails or none ran. The tests run in the
# runner's own app domain (-noappdomain), as unloading a test domain under mono once hung a CI run
# for good; the results file decides, so a runner that hangs on its way out only costs the timeout.
set -euo pipefail
cd "$(dirname "$0")/.."

dotnet build WOMapper.slnx
mkdir -p TestResults
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
display=()
if [ -z "${DISPLAY:-}" ]; then
  display=(xvfb-run -a -s "-screen 0 1280x1024x24")
fi

rm -f TestResults/results.xml
timeout -k 10 900 "${display[@]}" mono "$runner" tests/WOMapper.Tests/bin/Debug/net48/WOMapper.Tests.dll -noappdomain -xml TestResults/results.xml || true
total=$(grep -o 'total="[0-9]*"' TestResults/results.xml | head -1 | tr -dc 0-9)
passed=$(grep -o 'passed="[0-9]*"' TestResults/results.xml | head -1 | tr -dc 0-9)
failed=$(grep -o 'failed="[0-9]*"' TestResults/results.xml | head -1 | tr -dc 0-9)
echo "${passed:-0} passed, ${failed:-$total} failed"
errors=$(grep -o 'errors="[0-9]*"' TestResults/results.xml | head -1 | tr -dc 0-9)
[ "${total:-0}" -gt 0 ] && [ "${failed:-1}" = 0 ] && [ "${errors:-1}" = 0 ]
