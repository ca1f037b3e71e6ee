#!/usr/bin/env bash
# Part 003's example: builds it with the TEF driver stand-in (stubs/Dposdrv), lays out the
# installation that getDllVersion reads in its working folder and runs the call named by the
# arguments under Xvfb (see README). xdotool answers the screens: the keys in $KEYS first, one a
# second, then Enter until the example ends.
set -euo pipefail
cd "$(dirname "$0")"
out=$(dotnet build -v q -nologo Tef.csproj) || { echo "$out"; exit 1; }
cd bin/Debug/net48
# Without a Windows drive, C:\DPOS8\Bin\DPOSDRV.dll and \Beltaro Sistemas\PriviNia\JallaLio.dll
# (CommonProgramFiles is "" under Mono) are read as files of those names in the working folder.
cp DPOSDRV.DLL 'C:\DPOS8\Bin\DPOSDRV.dll'
cp JallaLio.dll '\Beltaro Sistemas\PriviNia\JallaLio.dll'
export KEYS="${KEYS:-}" SHOTS="${SHOTS:-}"
xvfb-run -a bash -c '
  mono Tef.exe "$@" & pid=$!
  set -- $KEYS; i=0
  while sleep 1.5; kill -0 $pid 2>/dev/null; do
    i=$((i + 1)); [ -n "$SHOTS" ] && xwd -root -silent > "$SHOTS/$i.xwd"
    xdotool key "${1:-Return}"; [ $# -gt 0 ] && shift
  done; wait $pid' tef "$@"
