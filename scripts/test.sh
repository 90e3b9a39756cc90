#!/usr/bin/env bash
# Installs what is missing, builds, starts the stand-in services, runs every test under Xvfb, stops the services.
source "$(dirname "$0")/common.sh"
install_missing
build
trap stop_services EXIT
start_services
xvfb-run -a -s "$XVFB_SERVER_ARGS" dotnet test "$ROOT/Parts.slnx" --no-build -nologo
