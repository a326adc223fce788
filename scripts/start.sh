#!/usr/bin/env bash
# Starts the program on http://127.0.0.1:5000 with what it needs: PostgreSQL, the SMTP sink on
# 127.0.0.1:2525 (it prints each mail) and wkhtmltopdf for the PDFs.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/postgres.sh
bash scripts/wkhtmltopdf.sh
/usr/bin/python3 -u -W ignore -m smtpd -n -c DebuggingServer 127.0.0.1:2525 &
trap 'kill $!' EXIT
cd src
QT_QPA_PLATFORM=offscreen dotnet run
