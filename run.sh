#!/usr/bin/env bash
# Starts the add-in in the Word stand-in on FILE (default: example/sample.docx), with the
# licence-server stand-in listening on 127.0.0.1:18650. Without a display it runs under xvfb-run.
set -euo pipefail
cd "$(dirname "$0")"
file="$(realpath "${1:-example/sample.docx}")"
# A failed build shows its output and stops here.
for project in stubs/LicenseServer/LicenseServer.csproj example/WordHost/WordHost.csproj; do
  out=$(dotnet build -v q "$project" 2>&1) || { echo "$out" >&2; exit 1; }
done
export MONO_IOMAP=all
mono stubs/LicenseServer/bin/Debug/net48/LicenseServer.exe --seconds 3600 &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
if [ -z "${DISPLAY:-}" ]; then
  xvfb-run -a mono example/WordHost/bin/Debug/net48/WordHost.exe "$file"
else
  mono example/WordHost/bin/Debug/net48/WordHost.exe "$file"
fi
