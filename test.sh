#!/bin/bash
# Builds every part and runs all tests on Mono, under Xvfb for the windows.
# Ends with a line "N passed, N failed".
set -e
cd "$(dirname "$0")"
dotnet build Jalrivio.slnx -nologo -clp:ErrorsOnly
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
cd build/tests
rm -f results.xml
set +e
# A home of their own for the tests: the program keeps its settings in Mono's registry there.
HOME="$(mktemp -d)" xvfb-run -a mono "$runner" Jalrivio.Tests.dll -noshadow -xml results.xml
rc=$?
set -e
count() { grep -o "<assembly [^>]* $1=\"[0-9]*\"" results.xml | grep -o "$1=\"[0-9]*" | grep -o '[0-9]*$' || echo 0; }
echo "$(count passed) passed, $(count failed) failed"
exit $rc
