# Sourced by test.sh and start.sh: installs what is missing, builds, and starts and stops the
# database stand-in (stubs/SqlServer), fastcgi-mono-server4 and nginx, all on 127.0.0.1.
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
RUN="$ROOT/run"
DB_PORT=$(sed -n 's/.*Data Source=127\.0\.0\.1,\([0-9]*\).*/\1/p' "$ROOT/src/web.config")
SITE_PORT=${SITE_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
export SITE_URL="http://127.0.0.1:$SITE_PORT/"

prepare() {
  if ! command -v mono >/dev/null || ! command -v fastcgi-mono-server4 >/dev/null || ! command -v nginx >/dev/null; then
    apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete mono-fastcgi-server4 nginx-light || return 1
  fi
  dotnet build "$ROOT/src/Site.csproj" -nologo -v q || return 1
  dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -c Release -nologo -v q || return 1
}

wait_port() {
  for _ in $(seq 1 100); do
    (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
    sleep 0.3
  done
  echo "nothing listens on 127.0.0.1:$1" >&2; return 1
}

services_up() {
  mkdir -p "$RUN/tmp"
  dotnet "$ROOT/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll" --port "$DB_PORT" --script "$ROOT/db/site.sql" > "$RUN/db.log" 2>&1 &
  echo $! > "$RUN/db.pid"
  fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
  echo $! > "$RUN/fastcgi.pid"
  cat > "$RUN/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $RUN/tmp; fastcgi_temp_path $RUN/tmp; proxy_temp_path $RUN/tmp;
  uwsgi_temp_path $RUN/tmp; scgi_temp_path $RUN/tmp;
  server {
    listen 127.0.0.1:$SITE_PORT;
    root $ROOT/src;
    index Index.aspx;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
  nginx -c "$RUN/nginx.conf" -p "$RUN" || return 1
  wait_port "$DB_PORT" && wait_port "$FCGI_PORT" && wait_port "$SITE_PORT"
}

services_down() {
  [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -p "$RUN" -s stop 2>/dev/null
  for p in fastcgi db; do
    [ -f "$RUN/$p.pid" ] && kill "$(cat "$RUN/$p.pid")" 2>/dev/null
    rm -f "$RUN/$p.pid"
  done
}
