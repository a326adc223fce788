#!/usr/bin/env bash
# Starts PostgreSQL 15 (Debian's cluster 15/main), installing it where it is missing, and makes
# the role and database that src/appsettings.json names.
set -euo pipefail
if ! command -v pg_ctlcluster >/dev/null || [ ! -d /etc/postgresql/15/main ]; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start
for i in $(seq 30); do runuser -u postgres -- psql -qc 'select 1' >/dev/null 2>&1 && break; sleep 1; done
runuser -u postgres -- psql -qtc "select 1 from pg_roles where rolname='backend'" | grep -q 1 ||
  runuser -u postgres -- psql -qc "create role backend login createdb password 'backend'"
runuser -u postgres -- psql -qtc "select 1 from pg_database where datname='backend'" | grep -q 1 ||
  runuser -u postgres -- psql -qc "create database backend owner backend"
