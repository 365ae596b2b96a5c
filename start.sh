#!/usr/bin/env bash
# Starts the feed replacement on 127.0.0.1 and the example against it; PORT sets its port.
set -e
cd "$(dirname "$0")"
for project in example/Example.csproj stubs/FeedServer/FeedServer.csproj; do
	log=$(dotnet build -nologo -v q "$project") || { echo "$log"; exit 1; }
done
port=${PORT:-5080}
dotnet stubs/FeedServer/bin/Debug/net10.0/FeedServer.dll "$port" >/dev/null &
trap 'kill $!' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do kill -0 $! || exit 1; sleep 0.2; done
UNITY_WWW_ORIGIN="http://127.0.0.1:$port" dotnet example/bin/Debug/net10.0/Example.dll
