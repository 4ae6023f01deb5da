#!/usr/bin/env bash
# Starts one of the programs under Mono on the Windows CE host stand-ins:
#   stubs/start.sh <ALVENEX|App.InitialRegistry|App.Updater|ScreenSaver|Tool.MBoardCheck> [args]
# - builds the solution when the program is missing or older than a source, and the LD_PRELOAD path library;
# - the data folder ($ALVENEX_DATA, default ./run) stands for the device's file system: \FlashDisk\ALVENEX
#   (the program, copied there), \Hard Disk (USB disk), \Storage_Card (SD card), \Temp, \Windows;
# - the device registry: HKLM in <data>/registry (MONO_REGISTRY_PATH), HKCU in ~/.mono/registry; the keys a
#   CE image holds are created when missing (no values: those are what the programs set);
# - each serial port name (COM0 electrical board, COM2 BLE module, COM3 controller board, COM5, COM10 USB)
#   is a socat pseudo-terminal pair: <data>/COMn is the program's end, <data>/.ports/COMn the device's end,
#   held by the board stand-in under stubs/ where one exists;
# - runs `mono <Program>.exe` from the data folder with MONO_IOMAP=all and LD_PRELOAD=libcepaths.so,
#   under xvfb-run when $DISPLAY is empty.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
PROGRAM="${1:?usage: stubs/start.sh <ALVENEX|App.InitialRegistry|App.Updater|ScreenSaver|Tool.MBoardCheck> [args]}"
shift
case "$PROGRAM" in
    ALVENEX) PROJ=012_ALVENEX ;;
    App.InitialRegistry) PROJ=003_AppInitialRegistry ;;
    App.Updater) PROJ=004_AppUpdater ;;
    ScreenSaver) PROJ=037_ScreenSaver ;;
    Tool.MBoardCheck) PROJ=038_Tool ;;
    *) echo "unknown program $PROGRAM" >&2; exit 2 ;;
esac
BIN="$ROOT/$PROJ/bin/Debug"
EXE="$BIN/$PROGRAM.exe"

# Build if needed.
if [ ! -f "$EXE" ] || [ -n "$(find "$ROOT" -path "$ROOT/run" -prune -o \( -name '*.cs' -o -name '*.csproj' -o -name '*.props' \) -newer "$EXE" -print -quit)" ]; then
    (cd "$ROOT" && dotnet build ALVENEX.sln -nologo -v:q -clp:NoSummary)
fi
[ -f "$EXE" ] || { echo "$PROGRAM.exe is not built (its Program.cs does not compile yet)" >&2; exit 1; }
bash "$ROOT/stubs/build.sh"

# The data folder: the device's folders, the program in \FlashDisk\ALVENEX.
DATA="${ALVENEX_DATA:-$ROOT/run}"
mkdir -p "$DATA/FlashDisk/ALVENEX" "$DATA/Hard Disk" "$DATA/Storage_Card" "$DATA/Temp" "$DATA/Windows" "$DATA/.ports"
DATA="$(cd "$DATA" && pwd)"
cp -a "$BIN/." "$DATA/FlashDisk/ALVENEX/"

# The registry keys of the CE image (Mono keeps a key as a lower-case folder).
for key in init explorer ident comm/ftpd system/gdi/drivers system/currentcontrolset/control/power/timeouts; do
    mkdir -p "$DATA/registry/LocalMachine/$key"
done
mkdir -p "$HOME/.mono/registry/CurrentUser/controlpanel/volume"

# Serial ports and the board stand-ins that hold their device ends.
PIDS=()
cleanup() { for p in "${PIDS[@]}"; do kill "$p" 2>/dev/null || true; done; }
trap cleanup EXIT
STANDINS="COM0:ElectricalBoard COM3:ControllerBoard"
for port in COM0 COM2 COM3 COM5 COM10; do
    rm -f "$DATA/$port" "$DATA/.ports/$port"
    socat "PTY,link=$DATA/$port,raw,echo=0" "PTY,link=$DATA/.ports/$port,raw,echo=0" &
    PIDS+=($!)
done
for port in COM0 COM2 COM3 COM5 COM10; do
    for i in $(seq 50); do [ -e "$DATA/$port" ] && [ -e "$DATA/.ports/$port" ] && break; sleep 0.1; done
done
for entry in $STANDINS; do
    port="${entry%%:*}"; name="${entry#*:}"
    standin="$(ls "$ROOT"/stubs/*/bin/Debug/"$name".exe 2>/dev/null | head -1 || true)"
    if [ -n "$standin" ]; then
        (cd "$DATA" && LD_PRELOAD="$ROOT/stubs/build/libcepaths.so" exec mono "$standin" "$DATA/.ports/$port") &
        PIDS+=($!)
        echo "$port: stand-in $name" >&2
    else
        echo "$port: no stand-in $name yet (nothing answers on it)" >&2
    fi
done

# Run the program from the data folder.
cd "$DATA"
export MONO_IOMAP=all MONO_REGISTRY_PATH="$DATA/registry" CEPATHS_ROOT="$DATA"
RUN=(env LD_PRELOAD="$ROOT/stubs/build/libcepaths.so" mono "FlashDisk/ALVENEX/$PROGRAM.exe" "$@")
if [ -z "${DISPLAY:-}" ]; then
    xvfb-run -a -s "-screen 0 640x480x24" sh -c 'echo "display $DISPLAY" >&2; exec "$@"' sh "${RUN[@]}"
else
    "${RUN[@]}"
fi
