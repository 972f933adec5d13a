#!/usr/bin/env bash
# Starts the site for a browser: database stand-in, fastcgi-mono-server4 and nginx on 127.0.0.1.
# Ctrl-C stops them. Ports: SITE_PORT (8080), FCGI_PORT (9000); the database's is in src/web.config.
source "$(dirname "$0")/services.sh"
prepare || exit 1
trap services_down EXIT
trap "exit 130" INT TERM
services_up || exit 1
echo "Home page: ${SITE_URL}Index.aspx"
wait
