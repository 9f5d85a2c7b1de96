#!/bin/bash
# bash run.sh start: builds Sample and serves it at http://127.0.0.1:8080/ until Ctrl-C.
# bash run.sh test: the same, then runs the tests against it and stops what it started.
set -e
cd "$(dirname "$0")"
dotnet build -v q -nologo src/Sample.csproj
service postgresql start
pg() { runuser -u postgres -- psql -qtAc "$1"; }
[ "$(pg "SELECT 1 FROM pg_roles WHERE rolname='sample'")" = 1 ] || pg "CREATE ROLE sample LOGIN PASSWORD 'sample'"
[ "$(pg "SELECT 1 FROM pg_database WHERE datname='sample'")" = 1 ] || pg "CREATE DATABASE sample OWNER sample"
PGPASSWORD=sample psql -q -h 127.0.0.1 -U sample sample -f src/App_Data/schema.sql
stop() { nginx -p "$PWD/" -c nginx.conf -s stop; kill $fastcgi; service postgresql stop; }
trap stop EXIT
fastcgi-mono-server4 --applications=/:"$PWD/src" --socket=tcp:127.0.0.1:9000 > /tmp/sample-fastcgi.log 2>&1 &
fastcgi=$!
nginx -p "$PWD/" -c nginx.conf
if [ "$1" = test ]; then
    until curl -sf -o /dev/null http://127.0.0.1:8080/api/SampleApi/getAllUsers; do sleep 1; done
    dotnet test tests/Sample.Tests
else
    echo "Serving at http://127.0.0.1:8080/ (Ctrl-C stops)"
    wait $fastcgi
fi
