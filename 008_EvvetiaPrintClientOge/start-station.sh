#!/usr/bin/env bash
# Starts the OGE print station the way a station runs: inside a network namespace that has only
# loopback (the station refuses to run while a network connection exists), with its own MariaDB
# (own data folder, on 127.0.0.1:3306 inside the namespace) and CUPS, under Xvfb unless DISPLAY is
# set. Needs root (unshare -n), mono, xvfb, mariadb-server, cups. Build first:
#   dotnet build 008_EvvetiaPrintClientOge/Evvetia.Print.Client.Oge.csproj
set -u
cd "$(dirname "$0")"
export LOCALAPPDATA="${LOCALAPPDATA:-$HOME/.local/share}"
exec unshare -n bash -c '
ip link set lo up
datadir=/var/lib/mysql-station sock=/run/mysqld/station.sock
mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
[ -d $datadir/mysql ] || mariadb-install-db --user=mysql --datadir=$datadir --auth-root-authentication-method=socket >/dev/null 2>&1
# A server already answering belongs to a station running now: it is used and left running.
started=0
mysqladmin -S $sock ping >/dev/null 2>&1 || { started=1; (mysqld_safe --user=mysql --datadir=$datadir --socket=$sock --pid-file=/run/mysqld/station.pid \
	--port=3306 --bind-address=127.0.0.1 --old-mode=NO_NULL_COLLATION_IDS >/dev/null 2>&1 &); }
for i in $(seq 1 30); do mysqladmin -S $sock ping >/dev/null 2>&1 && break; sleep 1; done
mysql -S $sock -e "CREATE USER IF NOT EXISTS '\''station'\''@'\''127.0.0.1'\'' IDENTIFIED BY '\''station'\'';
	GRANT ALL PRIVILEGES ON *.* TO '\''station'\''@'\''127.0.0.1'\''; FLUSH PRIVILEGES; SET GLOBAL sql_notes=0;"
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 1 20); do lpstat -r >/dev/null 2>&1 && break; sleep 0.5; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
if [ -n "${DISPLAY:-}" ]; then mono bin/Debug/Evvetia.Print.Client.Oge.exe; else xvfb-run -a mono bin/Debug/Evvetia.Print.Client.Oge.exe; fi
rc=$?
[ $started = 0 ] || mysqladmin -S $sock shutdown
exit $rc
'
