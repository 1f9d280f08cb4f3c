#!/usr/bin/env bash
# The start: runs the promotion server replacement on 127.0.0.1, points http_proxy at it and
# SSL_CERT_FILE at the certificate authority it makes, and plays the game through example/ (host
# events are read from standard input).
set -eu
cd "$(dirname "$0")/.."
port=${PROMO_PORT:-8765}
dotnet build stubs/PromoServer/PromoServer.csproj -v q -nologo >/dev/null
authority=$(mktemp)
dotnet stubs/PromoServer/bin/Debug/net10.0/PromoServer.dll "$port" "$authority" >/dev/null &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$authority"' EXIT
while [ ! -s "$authority" ] && kill -0 $server 2>/dev/null; do sleep 0.1; done
export http_proxy=http://127.0.0.1:$port SSL_CERT_FILE=$authority
dotnet run --project example
