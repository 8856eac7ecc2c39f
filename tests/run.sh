#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono with a virtual display.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Converter.Tests/Converter.Tests.csproj -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
results=$(mktemp -d)
status=0
XDG_CONFIG_HOME="$results" MONO_IOMAP=all xvfb-run -a mono "$runner" tests/Converter.Tests/bin/Debug/net48/Converter.Tests.dll -parallel none -xml "$results/results.xml" || status=$?
python3 - "$results/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
exit $status
