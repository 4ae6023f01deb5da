#!/usr/bin/env bash
# Starts one of the programs under Mono on the Windows CE host stand-ins:
#   stubs/start.sh <ALVENEX|App.InitialRegistry|App.Updater|ScreenSaver|Tool.MBoardCheck> [args]
# - builds the solution when the program is missing or older than a source, and the LD_PRELOAD path library;
# - the data folder ($ALVENEX_DATA, default ./run) stands for the device's file system: \FlashDisk\ALVENEX
#   (the programs, copied there as the device holds them: App.InitialRegistry in its registry folder),
#   \Hard Disk (USB disk), \Storage_Card (SD card), \Temp, \Windows (the CE shell stand-in explorer.exe,
#   found by name as on CE); a program that another starts runs as this one, with the same settings;
# - the device registry: HKLM in <data>/registry (MONO_REGISTRY_PATH), HKCU in <data>/home/.mono/registry (HOME); the keys a
#   CE image holds are created when missing (no values: those are what the programs set);
# - each serial port name (COM0 electrical board, COM1 HART transmitter, COM2 BLE module, COM3 controller
#   board, COM5, COM10 USB) is a socat pseudo-terminal pair: <data>/COMn is the program's end,
#   <data>/.ports/COMn the device's end, held by the board stand-ins stubs/ControllerBoard and
#   stubs/ElectricalBoard (sharing <data>/.ports/boards.state) and stubs/BLEModule (COM2; its peer on 127.0.0.1:8002) when they are built;
# - runs `mono <Program>.exe` from the data folder with MONO_IOMAP=all and LD_PRELOAD=libcepaths.so,
#   under xvfb-run when $DISPLAY is empty, with the CE window handling stand-in stubs/gwes.c on the display.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
PROGRAM="${1:?usage: stubs/start.sh <ALVENEX|App.InitialRegistry|App.Updater|ScreenSaver|Tool.MBoardCheck> [args]}"
shift
case "$PROGRAM" in
    ALVENEX) PROJ=ALVENEX ;;
    App.InitialRegistry) PROJ=App.InitialRegistry ;;
    App.Updater) PROJ=App.Updater ;;
    ScreenSaver) PROJ=ScreenSaver ;;
    Tool.MBoardCheck) PROJ=Tool ;;
    *) echo "unknown program $PROGRAM" >&2; exit 2 ;;
esac
BIN="$ROOT/$PROJ/bin/Debug"
EXE="$BIN/$PROGRAM.exe"

# Build if needed: when the program is missing or a source is newer than the last build.
STAMP="$ROOT/stubs/build/solution.stamp"
if [ ! -f "$EXE" ] || [ ! -f "$STAMP" ] || [ -n "$(find "$ROOT" \( -path "$ROOT/run" -o -name bin -o -name obj -o -name .git \) -prune -o \( -name '*.cs' -o -name '*.csproj' -o -name '*.props' -o -name '*.sln' \) -newer "$STAMP" -print -quit)" ]; then
    mkdir -p "$ROOT/stubs/build"
    touch "$STAMP.new"
    (cd "$ROOT" && dotnet build ALVENEX.sln -nologo -v:q -clp:NoSummary)
    mv "$STAMP.new" "$STAMP"
fi
[ -f "$EXE" ] || { echo "$PROGRAM.exe is not built (its Program.cs does not compile yet)" >&2; exit 1; }
bash "$ROOT/stubs/build.sh"

# The data folder: the device's folders, the program in \FlashDisk\ALVENEX.
DATA="${ALVENEX_DATA:-$ROOT/run}"
mkdir -p "$DATA/FlashDisk/ALVENEX" "$DATA/Hard Disk" "$DATA/Storage_Card" "$DATA/Temp" "$DATA/Windows" "$DATA/.ports"
DATA="$(cd "$DATA" && pwd)"
for proj in App.InitialRegistry App.Updater ScreenSaver Tool ALVENEX; do
    [ -d "$ROOT/$proj/bin/Debug" ] && cp -a "$ROOT/$proj/bin/Debug/." "$DATA/FlashDisk/ALVENEX/"
done
mkdir -p "$DATA/FlashDisk/ALVENEX/registry"
[ -d "$ROOT/App.InitialRegistry/bin/Debug" ] && cp -a "$ROOT/App.InitialRegistry/bin/Debug/." "$DATA/FlashDisk/ALVENEX/registry/"
cp "$ROOT/stubs/build/explorer.exe" "$DATA/Windows/"
# The CE image's memory-access driver beside the program (RAW1:, loaded through the device manager): only its
# file is here, the WindowsCE stand-in's device manager serves the device.
echo "stand-in for the RAW1: driver; stubs/WindowsCE serves the device" > "$DATA/FlashDisk/ALVENEX/memraw.dll"

# The instrument's host file as the factory leaves it: this stand-in instrument has the electrical board fitted
# (stubs/ElectricalBoard); its other entries keep the defaults the program reads when they are missing.
HOST="$DATA/FlashDisk/ALVENEX/userdata/Profiles/ALVENEX.Host"
[ -f "$HOST" ] || { mkdir -p "$(dirname "$HOST")"; printf '[General]\r\nElectricEnable=True\r\n' > "$HOST"; }

# The registry keys of the CE image (Mono keeps a key as a lower-case folder).
for key in init init/bootvars explorer ident comm/ftpd system/gdi/drivers system/currentcontrolset/control/power/timeouts; do
    mkdir -p "$DATA/registry/LocalMachine/$key"
done
mkdir -p "$DATA/home/.mono/registry/CurrentUser/controlpanel/volume"

# Serial ports and the board stand-ins that hold their device ends.
PIDS=()
cleanup() # the stand-ins first, then their socat links
{
    for ((i = ${#PIDS[@]} - 1; i >= 0; i--)); do kill "${PIDS[$i]}" 2>/dev/null || true; done
}
trap cleanup EXIT
PORTS="COM0 COM1 COM2 COM3 COM5 COM10"
for port in $PORTS; do
    rm -f "$DATA/$port" "$DATA/.ports/$port"
    socat "PTY,link=$DATA/$port,raw,echo=0" "PTY,link=$DATA/.ports/$port,raw,echo=0" &
    PIDS+=($!)
done
for port in $PORTS; do
    for i in $(seq 50); do [ -e "$DATA/$port" ] && [ -e "$DATA/.ports/$port" ] && break; sleep 0.1; done
done
standin() # <name> <args>: starts stubs/<name> when it is built
{
    local name="$1"; shift
    local exe="$ROOT/stubs/$name/bin/Debug/$name.exe"
    if [ -f "$exe" ]; then
        (cd "$DATA" && LD_PRELOAD="$ROOT/stubs/build/libcepaths.so" exec mono "$exe" "$@") &
        PIDS+=($!)
        echo "stand-in $name $*" >&2
    else
        echo "no stand-in $name yet: nothing answers on its port" >&2
    fi
}
# Both boards share the block temperature through the state file.
# ALVENEX_CONTROLLER=high makes the controller stand-in the high-temperature dry block (else the low-temperature one).
standin ControllerBoard "$DATA/.ports/COM3" "$DATA/.ports/boards.state" ${ALVENEX_CONTROLLER:+"$ALVENEX_CONTROLLER"}
standin ElectricalBoard "$DATA/.ports/COM0" "$DATA/.ports/COM1" "$DATA/.ports/boards.state"
standin BLEModule "$DATA/.ports/COM2" 8002

# Run the program from the data folder.
cd "$DATA"
export MONO_IOMAP=all MONO_REGISTRY_PATH="$DATA/registry" HOME="$DATA/home" CEPATHS_ROOT="$DATA" CE_BOOT_PID=$$ PATH="$DATA/Windows:$PATH"
# The time zone the programs set last (the WindowsCE stand-in's SetTimeZoneInformation keeps it in .timezone).
[ -f "$DATA/.timezone" ] && export TZ="$(cat "$DATA/.timezone")"
# The kernel objects of the CE stand-in (named events, shared memory) live under TMPDIR: each start is a
# fresh boot, so an event left signalled by an earlier run does not reach this one.
export TMPDIR="$DATA/.kernel"
rm -rf "$TMPDIR" && mkdir -p "$TMPDIR"
RUN=(env LD_PRELOAD="$ROOT/stubs/build/libcepaths.so" mono "FlashDisk/ALVENEX/$PROGRAM.exe" "$@")
# The window handling of CE (stubs/gwes.c) on the display, ready before the program opens a window.
GWES="$ROOT/stubs/build/gwes"
if [ -z "${DISPLAY:-}" ]; then
    xvfb-run -a -s "-screen 0 640x480x24" sh -c 'echo "display $DISPLAY" >&2; "$0" >/dev/null; exec "$@"' "$GWES" "${RUN[@]}"
else
    PIDS+=($("$GWES"))
    "${RUN[@]}"
fi
