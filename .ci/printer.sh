#!/bin/bash
# Installs (if missing) and starts the CUPS print service on this machine with one default queue,
# "Null", that throws its jobs away: under Mono a PrintDocument prints, and previews, only when a
# printer is installed (else "No printers are installed."), and the Page Setup dialog opens only
# when the printer declares its paper sizes (.ci/null.ppd). The print tests need it.
# Usage: bash .ci/printer.sh   (as root; run again at will: it starts the service only if it is down).
set -e
if ! command -v cupsd >/dev/null 2>&1 || ! command -v lpadmin >/dev/null 2>&1; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends cups-daemon cups-client
fi

if ! lpstat -r 2>/dev/null | grep -q "is running"; then
	cupsd
	for i in $(seq 1 30); do
		lpstat -r 2>/dev/null | grep -q "is running" && break
		sleep 1
	done
fi
lpadmin -p Null -E -v file:///dev/null -P "$(dirname "$0")/null.ppd"
lpadmin -d Null
lpstat -d
