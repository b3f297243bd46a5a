#!/usr/bin/env bash
# Serves this site (installing Debian's mono-fastcgi-server4 and nginx-light if missing; run as
# root): builds the sample generator and MS.Services, prepares the database (db/setup.sh
# when present) and the message broker (mq/setup.sh), copies the assemblies into bin/ and starts
# fastcgi-mono-server4 behind nginx on 127.0.0.1:$SITE_PORT. "start.sh stop" stops both.
# Settings: SITE_PORT (8080), SITE_FASTCGI_PORT (9001), SITE_RUN (folder for pids, logs and the nginx
# configuration; /tmp/backend-site-$SITE_PORT), CONFIGURATION (Release), SITE_NO_BUILD=1 to use the
# assemblies already built, SITE_NO_DB=1 to skip the database and the broker.
set -euo pipefail
site="$(cd "$(dirname "$0")" && pwd)"
root="$(cd "$site/../.." && pwd)"
port="${SITE_PORT:-8080}"
fcgi="${SITE_FASTCGI_PORT:-9001}"
run="${SITE_RUN:-/tmp/backend-site-$port}"
configuration="${CONFIGURATION:-Release}"

stop() {
  for f in "$run/nginx.pid" "$run/fastcgi.pid"; do
    # A pid file that outlived its server (the machine's processes ended) may name another process.
    [ -f "$f" ] && grep -qa "nginx\|fastcgi-mono-server" "/proc/$(cat "$f")/cmdline" 2>/dev/null && kill "$(cat "$f")" || true
    rm -f "$f"
  done
}
if [ "${1:-}" = stop ]; then stop; exit 0; fi

if ! command -v fastcgi-mono-server4 >/dev/null || ! command -v nginx >/dev/null; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq
  apt-get install -y -qq mono-fastcgi-server4 nginx-light >/tmp/site-apt.log 2>&1 || { cat /tmp/site-apt.log; exit 1; }
fi
if [ -z "${SITE_NO_BUILD:-}" ]; then
  # The sample generator's output folder holds MS.Services and everything it references.
  dotnet build "$root/sample/Sample.csproj" -c "$configuration" -v q -nologo
fi
if [ -z "${SITE_NO_DB:-}" ] && [ -f "$root/002_MSServices/db/setup.sh" ]; then
  bash "$root/002_MSServices/db/setup.sh"
fi
if [ -z "${SITE_NO_DB:-}" ]; then
  bash "$root/002_MSServices/mq/setup.sh"
fi
mkdir -p "$site/bin"
cp -u "$root/sample/bin/$configuration/net48/"*.dll "$site/bin/"

stop
mkdir -p "$run/temp"
chmod 1777 "$run/temp"
cat > "$run/nginx.conf" <<EOF
daemon on;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $run/temp/body;
  proxy_temp_path $run/temp/proxy;
  fastcgi_temp_path $run/temp/fastcgi;
  uwsgi_temp_path $run/temp/uwsgi;
  scgi_temp_path $run/temp/scgi;
  server {
    listen 127.0.0.1:$port;
    root $site;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$fcgi;
    }
  }
}
EOF
# The site's relative data file names resolve from its folder.
cd "$site"
# Visual Basic scripts compile through stubs/vbnc (Mono runs "vbnc").
# The MSMQ executor's queues live in RabbitMQ (002_MSServices/mq/setup.sh).
export MONO_MESSAGING_PROVIDER="Mono.Messaging.RabbitMQ.RabbitMQMessagingProvider,Mono.Messaging.RabbitMQ, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756"
PATH="$root/stubs/vbnc:$PATH" nohup fastcgi-mono-server4 "/applications=/:$site" "/socket=tcp:127.0.0.1:$fcgi" > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -c "$run/nginx.conf" -p "$run"

for _ in $(seq 1 60); do
  code="$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$port/" || true)"
  if [ "$code" != 000 ] && [ "$code" != 502 ] && [ "$code" != 504 ]; then
    echo "Site served on http://127.0.0.1:$port/ (logs in $run)"
    exit 0
  fi
  sleep 1
done
echo "The site did not answer; see $run/fastcgi.log and $run/nginx-error.log" >&2
exit 1
