#!/bin/bash
# Installs what the site needs and copies the chart scripts into place, then starts the site,
# runs the tests against it and stops it.
set -e
cd "$(dirname "$0")"
apt-get update -q
DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-fastcgi-server4 mono-mcs nginx-light \
    libjs-flotr libjs-prototype libjs-excanvas chromium curl
npm install --no-audit --no-fund
s=src/Common/Scripts j=node_modules/as-jqplot/dist
mkdir -p $s/flotr $s/jqPlot
cp /usr/share/javascript/prototype/prototype.js /usr/share/javascript/excanvas/excanvas.js \
    /usr/share/javascript/flotr/{flotr,base64,canvas2image,canvastext}.js $s/flotr/
cp node_modules/jquery/tmp/jquery.js $s/jquery-1.7.1.min.js
cp $j/jquery.jqplot.min.js $j/plugins/jqplot.pieRenderer.min.js $j/excanvas.min.js $s/jqPlot/
cp $j/jquery.jqplot.min.css $s/jqPlot/jqplot.css
./start.sh &
trap 'kill $!' EXIT
for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:8080/Common/Scripts/flotr/flotr.js && break; sleep 1; done
dotnet test tests
