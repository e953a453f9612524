#!/usr/bin/env bash
# Starts the site: fastcgi-mono-server4 behind nginx on 127.0.0.1, until it is stopped.
# Usage: bash start.sh [port] [web root]   (defaults: 8080 and src/, built by dotnet build)
# Creates the database App_Data/accountingperiods.db from App_Data/schema.sql when it is absent.
set -euo pipefail
port=${1:-8080}
root=$(cd "${2:-$(dirname "$0")/src}" && pwd)
run=$(mktemp -d)
[ -f "$root/App_Data/accountingperiods.db" ] || sqlite3 "$root/App_Data/accountingperiods.db" < "$root/App_Data/schema.sql"
cat > "$run/nginx.conf" <<CONF
user $(id -un);
worker_processes 1;
error_log $run/error.log;
pid $run/nginx.pid;
events {}
http {
  access_log off;
  server {
    listen 127.0.0.1:$port;
    root $root;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass unix:$run/fastcgi.sock;
    }
  }
}
CONF
nginx -p "$run" -c "$run/nginx.conf" -g 'daemon off;' 2>/dev/null &
trap 'kill $! 2>/dev/null; rm -rf "$run"' EXIT
echo "Open http://127.0.0.1:$port/AccountingPeriodsManageFiscalYear.aspx"
fastcgi-mono-server4 /applications=/:"$root" /socket=unix:"$run/fastcgi.sock"
