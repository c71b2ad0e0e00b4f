#!/bin/bash
# Starts the site on http://127.0.0.1:8080/ and stays in the foreground; Ctrl-C stops it.
cd "$(dirname "$0")" && mkdir -p .run
fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/" -c nginx.conf &
trap 'kill $(jobs -p) 2>/dev/null' INT TERM EXIT
wait
