#!/bin/bash
# ./run.sh       builds, then serves src/ at / and stubs/ at /stubs/ on 127.0.0.1:$PORT (8080) until stopped
# ./run.sh test  builds, starts that and the SQL Server stand-in on $SQLPORT (14330), runs the tests, stops them
set -e
cd "$(dirname "$0")"
export PORT=${PORT:-8080} SQLPORT=${SQLPORT:-14330}
[ "$1" = test ] && project=tests || project=src/PelreNex.csproj
dotnet build $project
tmp=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; wait; rm -rf "$tmp"' EXIT
fastcgi-mono-server4 --applications=/:src,/stubs:stubs --socket=unix --filename=$tmp/fcgi &
cat > $tmp/nginx.conf <<CONF
user $(id -un); daemon off; pid $tmp/nginx.pid; error_log stderr;
events {}
http { access_log off; server { listen 127.0.0.1:$PORT; location / {
	include /etc/nginx/fastcgi_params; root $PWD/src; fastcgi_param PATH_INFO ""; fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name; fastcgi_pass unix:$tmp/fcgi; } } }
CONF
nginx -c $tmp/nginx.conf &
if [ "$1" != test ]; then
	wait
	exit
fi
python3 stubs/sqlserver.py $SQLPORT &
for i in $(seq 60); do
	[ -S $tmp/fcgi ] && curl -sf -o /dev/null 127.0.0.1:$PORT/RetrieveService.asmx && curl -sf -o /dev/null 127.0.0.1:$PORT/stubs/AttachmentService.asmx && break
	sleep 1
done
dotnet test tests --no-build
