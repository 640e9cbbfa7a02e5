#!/bin/sh
# Builds the screen, creates its SQLite database from src/schema.sql and stubs/demo.sql when it
# is missing, and serves it through fastcgi-mono-server4 behind nginx:
#   http://127.0.0.1:8080/UID02814A.aspx?ZZLiveBlock=DEMO
set -e
cd "$(dirname "$0")"
ROOT="$(pwd)/src"
dotnet build src/UID02814A.csproj -nologo -v q
mkdir -p src/App_Data
[ -f src/App_Data/UID02814A.db ] || cat src/schema.sql stubs/demo.sql | sqlite3 src/App_Data/UID02814A.db
RUN="$(mktemp -d)"
cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
	access_log off;
	server {
		listen 127.0.0.1:8080;
		root $ROOT;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:9000;
		}
	}
}
CONF
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$ROOT" /socket=tcp:127.0.0.1:9000 &
FASTCGI=$!
trap 'kill $FASTCGI' EXIT INT TERM
echo "Serving http://127.0.0.1:8080/UID02814A.aspx?ZZLiveBlock=DEMO"
nginx -c "$RUN/nginx.conf" -g 'daemon off;'
