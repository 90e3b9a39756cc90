#!/usr/bin/env bash
# Starts the example host (examples/Host) with the stand-ins it needs; calls are read from standard input.
source "$(dirname "$0")/common.sh"
install_missing
build >&2
trap stop_services EXIT
start_services
cd "$ROOT/examples/Host/bin/Debug/net48"
export MONO_IOMAP=all
xvfb-run -a mono Host.exe
