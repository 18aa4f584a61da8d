#!/usr/bin/env bash
# Starts the game server stand-in and the host example together; the arguments go to the host.
# PORT (default 18080) is the server's port on 127.0.0.1; the server keeps its users under
# data/server, the app its data under data/app.
set -e
cd "$(dirname "$0")"
port=${PORT:-18080}
dotnet build stubs/Server/Server.csproj -v q -nologo > /dev/null
dotnet build host/Host.csproj -v q -nologo > /dev/null
dotnet stubs/Server/bin/Debug/net10.0/GameServer.dll --port "$port" --data data/server > data-server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 1
export PROJECT_MANAGER_URL="http://127.0.0.1:$port/Api/abs_api"
export RESOURCE_URL="http://127.0.0.1:$port/res/"
export UNITY_DATA_PATH="${UNITY_DATA_PATH:-data/app}"
dotnet host/bin/Debug/net10.0/Host.dll "$@"
