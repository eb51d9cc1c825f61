#!/usr/bin/env bash
# Installs what the build and the tests need and is missing, then builds the program, its tests
# and the stand-ins.
set -euo pipefail
cd "$(dirname "$0")"
missing=""
for package in mono-devel xvfb xauth xdotool gcc python3 openssl; do
  dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
  apt-get update -qq
  apt-get install -y -qq $missing >/dev/null
fi
dotnet build tests/SmartPrep.Tests.csproj -nologo -v q
mkdir -p stubs/bin
gcc -shared -fPIC -O2 -o stubs/bin/ptyioctl.so stubs/ptyioctl.c -ldl
