#!/usr/bin/env bash
# Starts the sample site's MariaDB on 127.0.0.1 (installing Debian's mariadb-server if missing, no
# systemd needed; run as root), then creates the database and its user and loads schema.sql.
# Called by .ci/run and by the web runtime's start command. The defaults match the connection string
# "Server=127.0.0.1;Port=3306;Database=msservices;User ID=msservices;Password=msservices".
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
port="${MSS_DB_PORT:-3306}"
name="${MSS_DB_NAME:-msservices}"
user="${MSS_DB_USER:-msservices}"
password="${MSS_DB_PASSWORD:-msservices}"

if ! command -v mariadbd >/dev/null; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq
  apt-get install -y -qq mariadb-server >/tmp/mariadb-apt.log 2>&1 || { cat /tmp/mariadb-apt.log; exit 1; }
fi

if ! mariadb-admin --protocol=tcp -h 127.0.0.1 -P "$port" ping >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql --datadir=/var/lib/mysql >/dev/null
  setsid mysqld_safe --user=mysql --bind-address=127.0.0.1 --port="$port" >/dev/null 2>&1 < /dev/null &
  for _ in $(seq 60); do
    mariadb-admin --protocol=tcp -h 127.0.0.1 -P "$port" ping >/dev/null 2>&1 && break
    sleep 1
  done
  mariadb-admin --protocol=tcp -h 127.0.0.1 -P "$port" ping >/dev/null 2>&1 || { echo "MariaDB did not start" >&2; exit 1; }
fi

mariadb -u root <<SQL
CREATE DATABASE IF NOT EXISTS \`$name\`;
CREATE USER IF NOT EXISTS '$user'@'localhost' IDENTIFIED BY '$password';
CREATE USER IF NOT EXISTS '$user'@'127.0.0.1' IDENTIFIED BY '$password';
GRANT ALL ON \`$name\`.* TO '$user'@'localhost', '$user'@'127.0.0.1';
SQL
mariadb -u root "$name" < "$here/schema.sql"
