#!/usr/bin/env bash
# Builds every part into out/, the run layout. "build.sh test" then runs the tests of every part
# from out/ (they need a display: run under xvfb-run -a) with a fresh per-user folder; a run that
# hangs on a window left open is stopped after ten minutes.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build Player.slnx -nologo -v q
[ "$1" = test ] || exit 0
export MONO_IOMAP=all XDG_CONFIG_HOME="$(mktemp -d)"
mkdir -p "$XDG_CONFIG_HOME/PriveLor"
cd out
timeout 600 mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
  ../*/tests/bin/Debug/*.Tests.dll -noshadow -parallel none | tee "$XDG_CONFIG_HOME/run.log" || failed=1
awk '/Total:/ { gsub(",", ""); for (i = 1; i < NF; i++) n[$i] += $(i + 1) }
  END { print n["Total:"] - n["Failed:"] - n["Errors:"] - n["Skipped:"] " passed, " n["Failed:"] + n["Errors:"] " failed" }' "$XDG_CONFIG_HOME/run.log"
exit ${failed:-0}
