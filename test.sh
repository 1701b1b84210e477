#!/bin/bash
cd "$(dirname "$0")"
dotnet build src -o bin -v q || exit 1
root=$PWD pass=0 fail=0
python3 stubs/ota.py 8089 stubs/hotels.xml 2>/dev/null &
trap "kill $!" EXIT

run() # $1: sed script for the settings or none, $2: check
{
    dir=$(mktemp -d)
    [ "$1" != none ] && sed "$1" stubs/IfcSettings.xml > $dir/IfcSettings.xml
    (cd $dir && timeout 60 xvfb-run -a sh -c "unshare -m sh -c 'mount --bind $root/stubs/hosts /etc/hosts; mono $root/bin/IfcRooms.exe' &
        xdotool search --sync --onlyvisible --name 'Spider Hotel-Interface' key Return; wait \$!" 2>/dev/null; rc=$?
        eval "$2") && pass=$((pass + 1)) || { fail=$((fail + 1)); echo "failed: $2"; }
    rm -rf $dir
}

run "" '[ "$(cat IfcRoomsInfo.info)" = "$(printf "101;Einzelzimmer\n102;Doppelzimmer Süd")" ] && [ $rc = 0 ]'
run s/geheim/falsch/ 'grep -q "Authentication failed" IfcLog.txt && [ ! -e IfcRoomsInfo.info ]'
run none 'grep -q "IfcSettings.xml ist nicht vorhanden" IfcLog.txt'
echo "$pass passed, $fail failed"
[ $fail = 0 ]
