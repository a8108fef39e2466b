#!/usr/bin/env bash
# Plays WhichFlag: starts the stand-in highscore server on this machine, then the page that hosts the plug-in, with
# http_proxy pointing www.games.example at that server; the page reads its input lines from standard input.
set -e
cd "$(dirname "$0")/../.."
port=${HIGHSCORE_PORT:-5089}
for project in examples/Play stubs/HighscoreServer; do
    log=$(dotnet build "$project" -nologo -v q) || { echo "$log" >&2; exit 1; }
done
dotnet stubs/HighscoreServer/bin/Debug/net10.0/HighscoreServer.dll "$port" > /dev/null &
server=$!
trap 'kill $server' EXIT
until (exec 3<> "/dev/tcp/127.0.0.1/$port") 2> /dev/null; do sleep 0.2; done
http_proxy=http://127.0.0.1:$port dotnet examples/Play/bin/Debug/net10.0/Play.dll
