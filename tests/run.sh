#!/usr/bin/env bash
# Builds the plug-in, the stand-ins, the example host and the tests, then runs the tests under Xvfb.
set -eu
cd "$(dirname "$0")/.."
dotnet build example/Example.csproj -nologo -v q
dotnet build tests/AutoVue.Tests.csproj -nologo -v q
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
set +e
# AutoVueTools.View starts avwin.exe from PATH; the stand-in lives in stubs/avwin.
export PATH="$PWD/stubs/avwin:$PATH"
MONO_IOMAP=all xvfb-run -a mono "$runner" tests/bin/Debug/net48/AutoVue.Tests.dll -noappdomain -xml tests/bin/results.xml
rc=$?
set -e
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse('tests/bin/results.xml').getroot().find('assembly')
print('%s passed, %s failed, %s skipped' % (a.get('passed'), int(a.get('failed')) + int(a.get('errors')), a.get('skipped')))
PY
exit $rc
