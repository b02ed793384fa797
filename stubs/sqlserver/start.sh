#!/bin/bash
# Starts PostgreSQL and the SQL Server stand-in (Program.cs) on 127.0.0.1:${PORT:-14330}, loading db/.
# RESET=1 starts from an empty database. Stop it with: kill $(cat stubs/sqlserver/standin.pid)
set -euo pipefail
cd "$(dirname "$0")/../.."
PORT=${PORT:-14330}
DB=${DB:-jaldezo}

if ! command -v pg_ctlcluster >/dev/null 2>&1; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
VERSION=$(ls /usr/lib/postgresql | sort -n | tail -1)
if ! pg_lsclusters -h | grep -q "^$VERSION main"; then
  pg_createcluster "$VERSION" main >/dev/null
fi
pg_ctlcluster "$VERSION" main start >/dev/null 2>&1 || true
for i in $(seq 1 30); do su postgres -c "psql -qAtc 'select 1'" >/dev/null 2>&1 && break; sleep 1; done

if [ -f stubs/sqlserver/standin.pid ]; then kill "$(cat stubs/sqlserver/standin.pid)" 2>/dev/null || true; fi
ME=$(id -un)
su postgres -c "psql -qAtc \"select 1 from pg_roles where rolname='$ME'\"" | grep -q 1 || su postgres -c "createuser -s $ME"
if [ "${RESET:-0}" = 1 ]; then
  su postgres -c "dropdb --if-exists --force $DB"
fi
su postgres -c "psql -qAtc \"select 1 from pg_database where datname='$DB'\"" | grep -q 1 || su postgres -c "createdb $DB"

dotnet build stubs/sqlserver/SqlServerStandIn.csproj -c Release -o stubs/sqlserver/bin/run -v q -nologo >/dev/null
nohup dotnet stubs/sqlserver/bin/run/SqlServerStandIn.dll --port "$PORT" --schema db \
  --postgres "Host=/var/run/postgresql;Database=$DB;Username=$ME" > stubs/sqlserver/standin.log 2>&1 &
echo $! > stubs/sqlserver/standin.pid
for i in $(seq 1 60); do
  if grep -q listening stubs/sqlserver/standin.log; then echo "SQL Server stand-in on 127.0.0.1:$PORT"; exit 0; fi
  if ! kill -0 "$(cat stubs/sqlserver/standin.pid)" 2>/dev/null; then cat stubs/sqlserver/standin.log; exit 1; fi
  sleep 1
done
cat stubs/sqlserver/standin.log; exit 1
