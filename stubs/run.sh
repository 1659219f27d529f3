#!/usr/bin/env bash
# Runs a command beside the stand-ins that appsettings.json points at: s3rver for S3
# (127.0.0.1:4569), maildev as the SMTP sink (SMTP 127.0.0.1:1025, its mail list as JSON at
# http://127.0.0.1:1080/email) and weather.js for the weather API (127.0.0.1:8091). Installs
# what they need, waits for them, stops them afterwards.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
[ -d "$here/node_modules" ] || npm ci --prefix "$here" --no-audit --no-fund
if [ ! -d /usr/share/fonts/truetype/dejavu ]; then
  apt-get update && apt-get install -y fonts-dejavu-core
fi
data=$(mktemp -d)
"$here/node_modules/.bin/s3rver" -a 127.0.0.1 -p 4569 -d "$data" --configure-bucket welmetor-waivers --silent &
s3=$!
"$here/node_modules/.bin/maildev" --ip 127.0.0.1 --web-ip 127.0.0.1 -s 1025 -w 1080 --silent &
mail=$!
node "$here/weather.js" 8091 &
weather=$!
trap 'kill $s3 $mail $weather 2>/dev/null; rm -rf "$data"' EXIT
for url in http://127.0.0.1:4569/ http://127.0.0.1:1080/email http://127.0.0.1:8091/; do
  for _ in $(seq 60); do curl -s -o /dev/null "$url" && break; sleep 0.5; done
done
"$@"
