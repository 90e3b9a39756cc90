# Sourced by test.sh and start.sh: installs what is missing, builds everything, starts and stops the stand-in services.
set -euo pipefail
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
PACKAGES="mono-complete xvfb xauth gcc chromium poppler-utils openssl libgdiplus fonts-dejavu-core mariadb-server mariadb-client"

install_missing() {
    local missing=""
    for p in $PACKAGES; do
        dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
    done
    if [ -n "$missing" ]; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
    fi
}

build() {
    dotnet build "$ROOT/Parts.slnx" -nologo -v q
}

# Xvfb resets when its last client leaves and refuses a client that connects during the reset,
# as one test process may while another one's first client leaves: it runs with -noreset.
XVFB_SERVER_ARGS="-screen 0 1280x1024x24 -noreset"

PIDS=()
# waits until something listens on the port given
wait_port() {
    for _ in $(seq 1 100); do
        (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
        sleep 0.2
    done
    echo "nothing listens on port $1" >&2
    return 1
}

start_services() {
    # the vehicle history site stand-in, reached by the WebView2 stand-in's chromium
    HISTORIA_PORT=${HISTORIA_PORT:-5443}
    dotnet "$ROOT/stubs/historia-pojazdu/bin/Debug/net10.0/HistoriaPojazdu.dll" --urls "https://127.0.0.1:$HISTORIA_PORT" >/dev/null 2>&1 &
    PIDS+=($!)
    export WEBVIEW2_ADDITIONAL_BROWSER_ARGUMENTS="--host-resolver-rules=\"MAP moj.gov.pl 127.0.0.1:$HISTORIA_PORT\" --ignore-certificate-errors"
    wait_port "$HISTORIA_PORT"

    # the KSeF API 2.0 stand-in, with a KSeF token for a sample NIP
    KSEF_PORT=${KSEF_PORT:-5080}
    export KSEF_URL="http://127.0.0.1:$KSEF_PORT/" KSEF_NIP=${KSEF_NIP:-5260250274} KSEF_TOKEN=${KSEF_TOKEN:-TESTTOKEN}
    dotnet "$ROOT/stubs/ksef-api/bin/Debug/net10.0/KsefApi.dll" --urls "http://127.0.0.1:$KSEF_PORT" --token "$KSEF_NIP=$KSEF_TOKEN" >/dev/null 2>&1 &
    PIDS+=($!)
    wait_port "$KSEF_PORT"

    # MariaDB under the Jet/Paradox stand-in: the "Bazy" folder is the database Bazy, made anew from the schema
    if ! mysqladmin ping >/dev/null 2>&1; then
        service mariadb start >/dev/null || service mysql start >/dev/null
        MARIADB_STARTED=1
    fi
    mysql <<SQL
DROP DATABASE IF EXISTS Bazy;
CREATE DATABASE Bazy CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'paradox'@'localhost' IDENTIFIED BY 'paradox';
GRANT ALL ON Bazy.* TO 'paradox'@'localhost';
SQL
    mysql Bazy < "$ROOT/stubs/oledb/schema.sql"
}

stop_services() {
    [ -n "${MARIADB_STARTED:-}" ] && { service mariadb stop >/dev/null 2>&1 || service mysql stop >/dev/null 2>&1; } || true
    for pid in "${PIDS[@]:-}"; do
        [ -n "$pid" ] && kill "$pid" 2>/dev/null || true
    done
}
