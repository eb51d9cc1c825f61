#!/usr/bin/env bash
# Starts SmartPrep under Mono, after build.sh. The printer stand-in, started beside it from this
# folder, plugs in through the same device list (WMI_DEVICE_LIST) and serial port link.
cd "$(dirname "$0")"
export MONO_IOMAP=all LD_PRELOAD="$PWD/stubs/bin/ptyioctl.so"
export WMI_DEVICE_LIST="${WMI_DEVICE_LIST:-/tmp/smartprep-devices}"
exec mono src/bin/Debug/net48/SmartPrep.exe
