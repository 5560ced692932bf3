#!/bin/bash
# Builds the program and its tests, starts a private Xvfb display and the stand-in sites
# (stubs/sites), runs the tests under Mono and prints "N passed, N failed".
set -e
cd "$(dirname "$0")"
dotnet build tests/SolriNor.Tests -nologo -v q
out=tests/SolriNor.Tests/bin/Debug/net48
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"

display=:$((90 + RANDOM % 100))
Xvfb $display -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
xvfb=$!
for i in $(seq 50); do [ -e /tmp/.X11-unix/X${display#:} ] && break; sleep 0.1; done
python3 stubs/sites/sites.py > /tmp/solrinor-sites.$$ 2>/tmp/solrinor-sites.$$.log &
stub=$!
trap 'kill $xvfb $stub 2>/dev/null; rm -f /tmp/solrinor-sites.$$' EXIT
for i in $(seq 100); do [ -s /tmp/solrinor-sites.$$ ] && break; sleep 0.1; done

set +e
rm -f "$out/results.xml"
DISPLAY=$display http_proxy=$(head -1 /tmp/solrinor-sites.$$) MONO_IOMAP=all \
	mono "$runner" "$out/SolriNor.Tests.dll" -noshadow -xml "$out/results.xml" "$@"
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
tests = ET.parse(sys.argv[1]).getroot().iter('test')
results = [t.get('result') for t in tests]
print('%d passed, %d failed' % (results.count('Pass'), len(results) - results.count('Pass') - results.count('Skip')))
sys.exit(0 if results and 'Fail' not in results else 1)
PY
