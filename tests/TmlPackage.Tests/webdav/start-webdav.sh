#!/bin/bash
# Starts the private WebDAV server (Debian apache2 with mod_dav, mod_dav_fs, Basic auth) on 127.0.0.1
# configured by httpd.conf beside this script.
#   start-webdav.sh [DIR] [PORT] [USER] [PASSWORD]   DIR: work folder (default: a new temp folder),
#                                                    PORT: default a free port, USER/PASSWORD: default voice/studio
#   start-webdav.sh --stop DIR                       stops the server started in DIR
# Prints the server's base address (http://127.0.0.1:PORT/) on its last line. USER gets the collection /USER/.
set -e
HERE="$(cd "$(dirname "$0")" && pwd)"
APACHE2="$(command -v apache2 || echo /usr/sbin/apache2)"

if [ "$1" = "--stop" ]; then
  export DAV_DIR="$2"
  [ -f "$DAV_DIR/httpd.pid" ] || exit 0
  kill "$(cat "$DAV_DIR/httpd.pid")"
  for i in $(seq 50); do [ -f "$DAV_DIR/httpd.pid" ] || exit 0; sleep 0.1; done
  exit 0
fi

export DAV_DIR="${1:-$(mktemp -d)}"
mkdir -p "$DAV_DIR"; DAV_DIR="$(cd "$DAV_DIR" && pwd)"
export DAV_PORT="${2:-}"
DAV_USER="${3:-voice}"
DAV_PASSWORD="${4:-studio}"

if [ -z "$DAV_PORT" ]; then
  for p in $(seq 18080 18180); do
    if ! (exec 3<>"/dev/tcp/127.0.0.1/$p") 2>/dev/null; then DAV_PORT=$p; break; fi
  done
fi

mkdir -p "$DAV_DIR/docs/$DAV_USER" "$DAV_DIR/logs"
htpasswd -bc "$DAV_DIR/htpasswd" "$DAV_USER" "$DAV_PASSWORD" 2>/dev/null

# Apache will not serve as root: its children then run as www-data, which must own the documents and the lock.
if [ "$(id -u)" = 0 ]; then
  export DAV_RUN_USER=www-data DAV_RUN_GROUP=www-data
  chown -R www-data:www-data "$DAV_DIR/docs"
  chown www-data:www-data "$DAV_DIR"
else
  export DAV_RUN_USER="$(id -un)" DAV_RUN_GROUP="$(id -gn)"
fi

"$APACHE2" -f "$HERE/httpd.conf" -k start
# apache writes its pid file once it listens; it does not when the port is taken
for i in $(seq 50); do
  if [ -f "$DAV_DIR/httpd.pid" ] && (exec 3<>"/dev/tcp/127.0.0.1/$DAV_PORT") 2>/dev/null; then break; fi
  sleep 0.1
done
if [ ! -f "$DAV_DIR/httpd.pid" ]; then
  echo "apache2 did not start on 127.0.0.1:$DAV_PORT" >&2; cat "$DAV_DIR/logs/error.log" >&2; exit 1
fi
echo "$DAV_DIR"
echo "http://127.0.0.1:$DAV_PORT/"
