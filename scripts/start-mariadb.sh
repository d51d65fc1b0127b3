#!/usr/bin/env bash
# Makes sure a MariaDB server (Debian's mariadb-server) runs on 127.0.0.1:3306 with the data layer's
# user, installing the package where it is missing. Run as root; safe to run again.
set -euo pipefail

DB_USER="${DBLAYER_DB_USER:-dblayer}"
DB_PASSWORD="${DBLAYER_DB_PASSWORD:-dblayer}"

if [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi

if ! mariadb-admin ping --silent >/dev/null 2>&1; then
    mkdir -p /run/mysqld
    chown mysql:mysql /run/mysqld
    setsid /usr/sbin/mariadbd --user=mysql --bind-address=127.0.0.1 --port=3306 \
        >/var/log/mariadb-dblayer.log 2>&1 < /dev/null &
    for _ in $(seq 60); do
        mariadb-admin ping --silent >/dev/null 2>&1 && break
        sleep 1
    done
    mariadb-admin ping --silent
fi

# The user may create and drop the databases whose names start with "dblayer".
for host in localhost 127.0.0.1; do
    mariadb -e "CREATE USER IF NOT EXISTS '$DB_USER'@'$host' IDENTIFIED BY '$DB_PASSWORD';
                GRANT ALL PRIVILEGES ON \`dblayer%\`.* TO '$DB_USER'@'$host';"
done
echo "MariaDB is running on 127.0.0.1:3306 (user $DB_USER)"
