#!/usr/bin/env bash
# Installs wkhtmltopdf, which makes the PDFs, where it is missing.
set -euo pipefail
if ! command -v wkhtmltopdf >/dev/null; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y wkhtmltopdf
fi
