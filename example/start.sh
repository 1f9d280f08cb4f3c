#!/usr/bin/env bash
# The start: runs the promotion server replacement on 127.0.0.1, points http_proxy at it and plays
# the game through example/ (host events are read from standard input).
set -eu
cd "$(dirname "$0")/.."
port=${PROMO_PORT:-8765}
dotnet build stubs/PromoServer/PromoServer.csproj -v q -nologo >/dev/null
dotnet stubs/PromoServer/bin/Debug/net10.0/PromoServer.dll "$port" >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
export http_proxy=http://127.0.0.1:$port
dotnet run --project example
