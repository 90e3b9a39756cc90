# Sourced by test.sh and start.sh: installs what is missing, builds everything, starts and stops the stand-in services.
set -euo pipefail
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
PACKAGES="mono-complete xvfb xauth gcc"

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

PIDS=()
start_services() {
    :
}

stop_services() {
    for pid in "${PIDS[@]:-}"; do
        [ -n "$pid" ] && kill "$pid" 2>/dev/null || true
    done
}
