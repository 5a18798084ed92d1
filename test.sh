#!/usr/bin/env bash
# Builds the solution and runs all tests (xunit under Mono, on a virtual display).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build NotesToOffice365.sln -nologo -clp:ErrorsOnly
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
export MONO_IOMAP=all
status=0
rm -f tests/bin/results.xml
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/bin/Debug/net48/NotesToOffice365.Tests.dll -parallel none -xml tests/bin/results.xml || status=$?
python3 -c "import xml.etree.ElementTree as E; a=E.parse('tests/bin/results.xml').getroot().find('assembly'); print(a.get('passed'), 'passed,', int(a.get('failed')) + int(a.get('errors')), 'failed')"
exit $status
