#!/bin/sh
# Installs what this machine lacks (Mono, Xvfb, gcc), builds every part into out/ and runs the
# tests under Mono, with MONO_IOMAP=all and an Xvfb display.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null || ! command -v gcc >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb xauth gcc
fi
dotnet build GMailSwitcher.slnx
. ./machine.env
xvfb-run -a dotnet test GMailSwitcher.slnx --no-build -m:1
