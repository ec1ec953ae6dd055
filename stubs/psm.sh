#!/bin/bash
# A stand-in for the PSM runtime's mounts: /Application is the checkout's OMGZ/Application (read by the game),
# /Documents a writable folder git ignores (<checkout>/.documents). Then runs its arguments, e.g.
#   stubs/psm.sh dotnet run --project OMGZ < input.txt
set -e
checkout="$(cd "$(dirname "$0")/.." && pwd)"
mkdir -p "$checkout/.documents"
for mount in /Application /Documents; do
	if [ -e "$mount" ] && [ ! -L "$mount" ]; then
		echo "psm.sh: $mount exists and is not a link; move it away first" >&2
		exit 1
	fi
done
ln -sfn "$checkout/OMGZ/Application" /Application
ln -sfn "$checkout/.documents" /Documents
exec "$@"
