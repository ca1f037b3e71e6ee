#!/usr/bin/env bash
# Part 002's example: starts the Bloco X stand-in, makes the test signing certificate when none is there,
# sends a Redução Z file and a stock file with the given CNPJ (default a valid one), then stops the stand-in.
set -euo pipefail
cd "$(dirname "$0")/../.."
cnpj=${1:-12345678000195}; porta=${PORTA:-8742}
dotnet build examples/BlocoX/BlocoX.csproj -nologo -v q >/dev/null
dotnet build stubs/BlocoXService/BlocoXService.csproj -nologo -v q >/dev/null
servico=stubs/BlocoXService/bin/Debug/net48/BlocoXService.exe
mono $servico certificado
mono $servico $porta & pid=$!
trap 'kill $pid' EXIT
until (echo >/dev/tcp/127.0.0.1/$porta) 2>/dev/null; do kill -0 $pid; sleep 0.2; done
for tipo in reducaoz estoque; do
  echo "== $tipo"
  arquivo=examples/BlocoX/ReducaoZ.xml; [ $tipo = estoque ] && arquivo=examples/BlocoX/Estoque.xml
  mono examples/BlocoX/bin/Debug/net48/BlocoX.exe $tipo $arquivo 2024-03-17 "$cnpj" http://127.0.0.1:$porta/
done
