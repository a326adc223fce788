#!/usr/bin/env bash
# Builds and runs every test, against the PostgreSQL database that src/appsettings.json names;
# the tests make that database anew.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/postgres.sh
bash scripts/wkhtmltopdf.sh
export QT_QPA_PLATFORM=offscreen
dotnet test tests/WebApi.Tests
