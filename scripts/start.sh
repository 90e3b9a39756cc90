#!/usr/bin/env bash
# Starts the example host (examples/Host) with the stand-ins it needs; calls are read from standard input.
source "$(dirname "$0")/common.sh"
install_missing
build >&2
trap stop_services EXIT
start_services
# the sample invoice's rows in the Paradox tables (database Bazy)
mysql Bazy < "$ROOT/examples/bazy.sql"
cd "$ROOT/examples/Host/bin/Debug/net48"
# a PKCS#12 certificate for InitcomXaDES, under the password KSeF.cs names
[ -f cert.p12 ] || { openssl req -x509 -newkey rsa:2048 -nodes -keyout cert.key -out cert.pem -days 365 -subj "/CN=Jan Kowalski/serialNumber=TINPL-$KSEF_NIP" 2>/dev/null &&
    openssl pkcs12 -export -inkey cert.key -in cert.pem -out cert.p12 -passout 'pass:<CERTIFICATE_PASSWORD>' -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1; }
export MONO_IOMAP=all
xvfb-run -a -s "$XVFB_SERVER_ARGS" mono Host.exe
