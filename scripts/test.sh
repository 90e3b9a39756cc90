#!/usr/bin/env bash
# Installs what is missing, builds, starts the stand-in services, runs every test under Xvfb, stops the services.
source "$(dirname "$0")/common.sh"
install_missing
build
trap stop_services EXIT
start_services
xvfb-run -a dotnet test "$ROOT/Parts.slnx" --no-build -nologo
