#!/usr/bin/env bash
# Démarre Arcanh RTC construit (bash tests/run ou dotnet build Arcanh.sln) sous Mono,
# dans Xvfb quand il n'y a pas d'écran. Sans arcanh.sig à côté de l'exe, le programme
# l'écrit d'abord lui-même (argument calcsign).
set -e
cd "$(dirname "$0")/001_QuateviaArcanh/bin/Debug/net48"
export MONO_IOMAP=all
x=""; [ -z "${DISPLAY:-}" ] && x="xvfb-run -a"
[ -f arcanh.sig ] || $x mono Quatevia.Arcanh.exe calcsign
exec $x mono Quatevia.Arcanh.exe "$@"
