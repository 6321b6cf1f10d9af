#!/usr/bin/env bash
# Runs RemoteServer as a user does and reads its console log.
cd "$(dirname "$0")" && dotnet build -v q || exit 1
rm -f obj/in && mkfifo obj/in
dotnet run --no-build <obj/in >obj/log & exec 3>obj/in
pass=0 fail=0
ok() { if eval "$2"; then ((pass++)); else ((fail++)); echo "FAIL: $1"; fi; }
seen() { for _ in {1..150}; do grep -qx "$1" obj/log && return; sleep .1; done; false; }
ok start "seen 'TcpServer is Start!'"
exec 4<>/dev/tcp/127.0.0.1/60000; echo data >&4
ok enter "seen 1---Enter!"
ok 'data kept' "sleep 1; ! grep -q Out obj/log"
exec 4>&-
ok out "seen 1---Out!"
for _ in {2..502}; do exec {c}<>/dev/tcp/127.0.0.1/60000; fds+=($c); done
ok limit "sleep 2; [ \$(grep -c Enter obj/log) = 501 ]"
exec {fds[0]}>&-
ok 'next enters' "seen 502---Enter!"
echo >&3
ok quit "timeout 10 tail --pid=$! -f /dev/null"
echo "$pass passed, $fail failed"
((fail == 0))
