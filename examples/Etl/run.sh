#!/usr/bin/env bash
# Part 001: starts the ETL load API stand-in on 127.0.0.1, runs the example against it, stops the stand-in.
# Usage: examples/Etl/run.sh <store code> [table ...] [field=value]
set -e
cd "$(dirname "$0")/../.."
dotnet build -v q -nologo stubs/EtlApi/EtlApi.csproj >/dev/null
dotnet build -v q -nologo examples/Etl/EtlExample.csproj >/dev/null
port=${ETL_PORT:-18081}
mono stubs/EtlApi/bin/Debug/net48/EtlApi.exe "$port" & stub=$!
trap 'kill $stub' EXIT
sleep 1
mono examples/Etl/bin/Debug/net48/EtlExample.exe "http://127.0.0.1:$port" "$@"
