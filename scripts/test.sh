#!/usr/bin/env bash
# Builds and runs every test, against the PostgreSQL database that src/appsettings.json names;
# the tests make that database anew.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/postgres.sh
dotnet test tests/WebApi.Tests
