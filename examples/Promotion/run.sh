#!/usr/bin/env bash
# Runs the part 004 example against the promotion service stand-in (stubs/PromotionService),
# started here on PORT (default 18733) and stopped at the end.
set -euo pipefail
cd "$(dirname "$0")/../.."
PORT=${PORT:-18733}
log=$(mktemp)
for p in stubs/PromotionService/PromotionService.csproj examples/Promotion/Promotion.csproj; do
  dotnet build -v q -nologo "$p" >"$log" || { cat "$log"; exit 1; }
done
mono stubs/PromotionService/bin/Debug/net48/PromotionService.exe "$PORT" >"$log" &
stub=$!
trap 'kill $stub; rm -f "$log"' EXIT
for i in $(seq 100); do grep -q escutando "$log" && break; sleep 0.1; done
PRIVINIA_PROMOTION_ADDRESS="http://127.0.0.1:$PORT/" mono examples/Promotion/bin/Debug/net48/Promotion.exe examples/Promotion/venda.txt "$@"
