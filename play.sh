#!/usr/bin/env bash
# Starts the game: the game server stand-in on 127.0.0.1 (port MECH_PORT, default 47700; started
# in the background unless one already listens there, and left running so that accounts, kept in
# its memory, are there at the next start), then the player against it. The player reads its
# commands (click, type, screen, wait, quit) on standard input; its other arguments are passed on
# (--data DIR, --log).
#   ./play.sh [--data DIR] [--log]      start the game
#   ./play.sh stop                      stop the server stand-in
set -euo pipefail
cd "$(dirname "$0")"
port="${MECH_PORT:-47700}"
server_dll=stubs/GameServer/bin/Debug/net10.0/GameServer.dll
if [ "${1:-}" = stop ]; then
  pkill -f "$server_dll $port" || true
  exit 0
fi
build_log="${TMPDIR:-/tmp}/mech-build.log"
dotnet build Mech.sln -nologo -v q > "$build_log" || { cat "$build_log" >&2; exit 1; }
listening () { (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; }
if ! listening; then
  nohup dotnet "$server_dll" "$port" > "${TMPDIR:-/tmp}/mech-gameserver-$port.log" 2>&1 &
  for _ in $(seq 100); do listening && break; sleep 0.1; done
fi
exec dotnet player/bin/Debug/net10.0/Player.dll --server "127.0.0.1:$port" "$@"
