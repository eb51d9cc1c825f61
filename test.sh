#!/usr/bin/env bash
# Builds (installing what is missing) and runs the tests under Mono on a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
bash build.sh
export MONO_IOMAP=all LD_PRELOAD="$PWD/stubs/bin/ptyioctl.so"
xvfb-run -a -s "-screen 0 1280x900x24" mono \
  "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/bin/Debug/net48/SmartPrep.Tests.dll -parallel none -noshadow "$@"
