#!/usr/bin/env bash
# Installs wkhtmltopdf, which makes the PDFs, and pdftotext, which the tests read them with, where
# they are missing.
set -euo pipefail
if ! command -v wkhtmltopdf >/dev/null || ! command -v pdftotext >/dev/null; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y wkhtmltopdf poppler-utils
fi
