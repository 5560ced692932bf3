#!/bin/bash
# Builds and starts the program with the stand-in sites (stubs/sites) as its HTTP(S) proxy.
# Uses $DISPLAY; run it under xvfb-run where there is no screen.
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q
python3 stubs/sites/sites.py > /tmp/solrinor-sites.$$ 2>/tmp/solrinor-sites.$$.log &
stub=$!
trap 'kill $stub 2>/dev/null; rm -f /tmp/solrinor-sites.$$' EXIT
for i in $(seq 100); do [ -s /tmp/solrinor-sites.$$ ] && break; sleep 0.1; done
echo "stand-in sites at $(head -1 /tmp/solrinor-sites.$$)"
http_proxy=$(head -1 /tmp/solrinor-sites.$$) MONO_IOMAP=all mono src/bin/Debug/net48/SolriNor.exe
