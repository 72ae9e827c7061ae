#!/usr/bin/env bash
# Builds and tests the solution against a private MariaDB server that lives only for this run.
set -euo pipefail
cd "$(dirname "$0")/.."
export PATH="$PATH:/usr/sbin:/sbin"

work=$(mktemp -d)
port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1]); s.close()')
socket="$work/mariadb.sock"
password="rallevik-test"
server_pid=""

stop_server() {
    if [ -n "$server_pid" ]; then
        kill "$server_pid" 2>/dev/null || true
        wait "$server_pid" 2>/dev/null || true
    fi
    rm -rf "$work"
}
trap stop_server EXIT

mariadb-install-db --no-defaults --user=root --datadir="$work/data" --auth-root-authentication-method=normal > "$work/install.log" 2>&1
mariadbd --no-defaults --user=root --datadir="$work/data" --socket="$socket" --port="$port" \
    --bind-address=127.0.0.1 --pid-file="$work/mariadb.pid" > "$work/server.log" 2>&1 &
server_pid=$!

for _ in $(seq 1 60); do
    mariadb-admin --no-defaults --socket="$socket" -uroot ping > /dev/null 2>&1 && break
    sleep 1
done

mariadb --no-defaults --socket="$socket" -uroot <<SQL
CREATE DATABASE rallevik;
CREATE USER 'rallevik'@'127.0.0.1' IDENTIFIED BY '$password';
GRANT ALL PRIVILEGES ON rallevik.* TO 'rallevik'@'127.0.0.1';
SQL
for file in db/account.sql db/inventory.sql db/sales.sql; do
    if [ -f "$file" ]; then
        mariadb --no-defaults --socket="$socket" -uroot rallevik < "$file"
    fi
done

export RALLEVIK_TEST_DB="Server=127.0.0.1;Port=$port;Database=rallevik;User ID=rallevik;Password=$password"

set +e
dotnet test RalleVik.sln 2>&1 | tee "$work/test.log"
status=${PIPESTATUS[0]}
set -e
# The plain closing line: "N passed, N failed".
summary=$(grep -E 'Failed: +[0-9]+, Passed: +[0-9]+' "$work/test.log" | tail -n 1 || true)
if [ -n "$summary" ]; then
    failed=$(echo "$summary" | sed -E 's/.*Failed: +([0-9]+).*/\1/')
    passed=$(echo "$summary" | sed -E 's/.*Passed: +([0-9]+).*/\1/')
    echo "$passed passed, $failed failed"
else
    status=1
fi
exit $status
