#!/usr/bin/env bash
# Part 002's example: starts the Bloco X stand-in and the store database stand-in (data examples/BlocoX/Banco.txt,
# holding the Bloco X stand-in's address), makes the test signing certificate when none is there, reads the given
# store's CNPJ and address from the database (default store 000001) and sends a Redução Z file and a stock file,
# then stops the stand-ins.
set -euo pipefail
cd "$(dirname "$0")/../.."
loja=${1:-000001}; porta=${PORTA:-8742}; banco=${PORTA_BANCO:-8743}
dotnet build examples/BlocoX/BlocoX.csproj -nologo -v q >/dev/null
dotnet build stubs/BlocoXService/BlocoXService.csproj -nologo -v q >/dev/null
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q >/dev/null
servico=stubs/BlocoXService/bin/Debug/net48/BlocoXService.exe
dados=$(mktemp); sed "s/:8742\//:$porta\//g" examples/BlocoX/Banco.txt > $dados
mono $servico certificado
mono $servico $porta & pid=$!
mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe $banco $dados & pidbanco=$!
trap 'kill $pid $pidbanco; rm -f $dados' EXIT
until (echo >/dev/tcp/127.0.0.1/$porta) 2>/dev/null; do kill -0 $pid; sleep 0.2; done
until (echo >/dev/tcp/127.0.0.1/$banco) 2>/dev/null; do kill -0 $pidbanco; sleep 0.2; done
for tipo in reducaoz estoque; do
  echo "== $tipo"
  arquivo=examples/BlocoX/ReducaoZ.xml; [ $tipo = estoque ] && arquivo=examples/BlocoX/Estoque.xml
  mono examples/BlocoX/bin/Debug/net48/BlocoX.exe $tipo $arquivo 2024-03-17 "$loja" \
    "Data Source=127.0.0.1,$banco;User ID=pdv;Password=pdv"
done
